/*
 * Checks, through whole loader runs, how the static load stores business item library entries. The
 * first case expects each listed item stored once, with fields taken from its configuration file,
 * and a second run over a changed file to update that same entity rather than add one. The second
 * case expects list entries whose file is absent or not well-formed to be left out, while the run
 * still exits with 0 and still logs them as done.
 */
using System.IO;
using System.Linq;
using AlneDex.Entities.Marketplace.TenderingSupport;
using Xunit;

namespace AlneDex.DataBase.Loader.Tests
{
    public class BusinessItemLibraryTests
    {
        [Fact]
        public void StaticLoadStoresEachListedItemOnceAndUpdatesItInPlace()
        {
            using (var run = new LoaderRun())
            {
                // The constructor's defaults switch on the static load only and point
                // BusinessItemConfigurationsFolder at the source Data folder.
                run.RunWell();
                var items = LoaderRun.Stored<BusinessItemLibrary>();
                // Stored reads back in id order, so this checks both which items were stored and
                // the order in which they were first stored.
                Assert.Equal(new[] { "UnitPrice", "DeliveryDate", "TechnicalNotes" }, items.Select(i => i.UniqueName));
                var unitPrice = items[0];
                Assert.Equal("Preço unitário", unitPrice.Label);
                Assert.Equal("Price", unitPrice.Type);
                Assert.False(unitPrice.AllowChapters);
                Assert.True(unitPrice.AllowComments);
                Assert.Contains("Currency=\"EUR\"", unitPrice.Configuration);
                Assert.Contains("Loading UnitPrice ... DONE.", run.Output);

                // The edited copies go under the run's own folder, so the files in the source Data
                // folder stay unchanged for other tests.
                string itemFolder = Path.Combine(run.Root, "items");
                Directory.CreateDirectory(itemFolder);
                foreach (var file in Directory.GetFiles(run.Settings["BusinessItemConfigurationsFolder"]))
                    File.WriteAllText(Path.Combine(itemFolder, Path.GetFileName(file)), File.ReadAllText(file).Replace("Preço unitário", "Preço por unidade"));
                // The loader only sees this once Run writes the settings into its configuration
                // file again.
                run.Settings["BusinessItemConfigurationsFolder"] = itemFolder;
                run.RunWell();

                var reloaded = LoaderRun.Stored<BusinessItemLibrary>().Where(i => i.UniqueName == "UnitPrice").ToList();
                Assert.Single(reloaded);
                Assert.Equal("Preço por unidade", reloaded[0].Label);
                // The same id, together with the count of three below, shows that the second run
                // updated the stored row instead of adding a new one.
                Assert.Equal(unitPrice.Id, reloaded[0].Id);
                Assert.Equal(3, LoaderRun.Stored<BusinessItemLibrary>().Count);
            }
        }

        [Fact]
        public void ItemWhoseFileIsMissingOrMalformedIsSkipped()
        {
            using (var run = new LoaderRun())
            {
                // Missing has no file at all, and the Broken file below never closes its root
                // element, so only UnitPrice has a readable configuration.
                run.Write("XmlFiles/BusinessItemLibrary.xml", "<BusinessItemLibrary><Item>Missing</Item><Item>Broken</Item><Item>UnitPrice</Item></BusinessItemLibrary>");
                run.Write("items/Broken.xml", "<BusinessItemLibrary><UniqueName>Broken</UniqueName>");
                File.Copy(Path.Combine(run.Settings["BusinessItemConfigurationsFolder"], "UnitPrice.xml"), Path.Combine(run.Root, "items", "UnitPrice.xml"));
                // Only this folder is read, so no file named Missing can be found in the default
                // Data folder.
                run.Settings["BusinessItemConfigurationsFolder"] = Path.Combine(run.Root, "items");

                run.RunWell();

                Assert.Equal(new[] { "UnitPrice" }, LoaderRun.Stored<BusinessItemLibrary>().Select(i => i.UniqueName));
                // The log still reports DONE for the skipped items, so the output alone does not
                // show that they were left out.
                Assert.Contains("Loading Missing ... DONE.", run.Output);
                Assert.Contains("Loading Broken ... DONE.", run.Output);
            }
        }
    }
}
