/*
 * Tests the loader's resource-assembly step. After a static load, the Newtonsoft.Json assembly
 * from the program folder is copied into bucket under the MD5 of its name and into archive under
 * the name itself, and one description sentence is stored. A resource naming an assembly that is
 * absent from the program folder fails the run.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using AlneDex.Entities.Marketplace.Helpers;
using Xunit;

namespace AlneDex.DataBase.Loader.Tests
{
    public class ResourceAssemblyTests
    {
        [Fact]
        public void StaticLoadCopiesEachNamedAssemblyOnceAndStoresTheDescriptions()
        {
            using (var run = new LoaderRun())
            {
                run.RunWell();

                // Uppercase MD5 hex of the UTF-8 name with BitConverter's dashes removed, which is
                // the file name expected in bucket.
                string md5 = BitConverter.ToString(MD5.Create().ComputeHash(Encoding.UTF8.GetBytes("Newtonsoft.Json"))).Replace("-", "");
                var assembly = File.ReadAllBytes(Path.Combine(run.ExeFolder, "Newtonsoft.Json.dll"));
                // bucket holds only this one file, so the assembly is copied once.
                Assert.Equal(new[] { md5 }, Directory.GetFiles(Path.Combine(run.Root, "bucket")).Select(Path.GetFileName));
                Assert.Equal(assembly, File.ReadAllBytes(Path.Combine(run.Root, "bucket", md5)));
                Assert.Equal(assembly, File.ReadAllBytes(Path.Combine(run.Root, "archive", "Newtonsoft.Json")));

                // Only one sentence ends in _Label_Description, and it is stored for English only.
                var descriptions = LoaderRun.Stored<Sentence>().Where(s => s.Key.EndsWith("_Label_Description")).ToList();
                var description = Assert.Single(descriptions);
                Assert.Equal("ProcedureProfile_ConcursoPublico_Label_Description", description.Key);
                Assert.Equal("en", description.Culture);
                Assert.Equal("Open procedure for any interested supplier", description.Text);
                // The step's closing line is the last thing written to the output.
                Assert.EndsWith("Finished Loading Resource Assemblies\n", run.Output);
            }
        }

        [Fact]
        public void AssemblyMissingBesideTheProgramStopsTheLoad()
        {
            using (var run = new LoaderRun())
            {
                // The AssemblyName is buried deep in the resource markup and given without .dll,
                // and the output is expected to name the .dll file.
                run.Write("resources/Missing.resource", "<Resource><ResourceItems><Views><View><Actions><IncludeActions><Action><CreditQueueBasedOnAssembly>" +
                          "<Queue><Assembly AssemblyName=\"AlneDex.Missing\" /></Queue></CreditQueueBasedOnAssembly></Action></IncludeActions></Actions></View></Views></ResourceItems></Resource>");
                run.Settings["ResourcesFolderLoader"] = run.Root + "/resources/";

                Assert.NotEqual(0, run.Run());

                Assert.Contains("AlneDex.Missing.dll", run.Output);
                Assert.DoesNotContain("Finished Loading Resource Assemblies", run.Output);
            }
        }
    }
}
