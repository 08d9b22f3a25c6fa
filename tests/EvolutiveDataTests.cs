/*
 * Checks the evolutive load that sends procedure profile catalogs to the community store. Each
 * case runs a static load first, then writes State and DisplayInPublicSearch straight into the
 * newest stored catalog of one name, and then runs the evolutive load alone. A catalog that is
 * ACTIVE and shown in public search is expected to be sent once as a PPCatalog and to gain a newer
 * READY revision. Any other state or flag sends nothing, and so does a MarketplaceName other than
 * the default MKT1.
 */
using System.Linq;
using AlneDex.Entities.Community.Tendering;
using AlneDex.Entities.Marketplace.ProcedureProfile;
using Npgsql;
using Xunit;

namespace AlneDex.DataBase.Loader.Tests
{
    public class EvolutiveDataTests
    {
        /// <summary>Runs a static load, then gives the latest catalog of the name that state and public flag.</summary>
        private static LoaderRun AfterStaticLoad(string uniqueName, string state, bool inPublicSearch)
        {
            // Loads switches the other two loads off, so this first run does the static load only.
            var run = new LoaderRun().Loads("LoadStaticData");
            run.RunWell();
            // The jsonb || operator merges the two keys into the stored data, overwriting them if
            // present, and max(id) picks the newest revision because EntityStore.Save gives each
            // new entity the highest id so far plus one. The state goes in as text, which matches
            // how the store's StringEnumConverter writes enums.
            LoaderRun.Sql("update entity set data = data || jsonb_build_object('State', @state, 'DisplayInPublicSearch', @inPublicSearch) " +
                          "where id = (select max(id) from entity where type = @type and data->>'UniqueName' = @uniqueName)",
                          new NpgsqlParameter("state", state), new NpgsqlParameter("inPublicSearch", inPublicSearch),
                          new NpgsqlParameter("type", typeof(ProcedureProfileCatalog).FullName), new NpgsqlParameter("uniqueName", uniqueName));
            // Returns the same run, keeping its folders and database, now switched to the
            // evolutive load only; the caller must dispose it.
            return run.Loads("LoadEvolutiveData");
        }

        [Fact]
        public void EvolutiveLoadSendsAnActivePublicCatalogToTheCommunityOnce()
        {
            using (var run = AfterStaticLoad("AjusteDireto", "ACTIVE", true))
            {
                run.RunWell();

                Assert.Contains("1 PPCatalogs Loaded from DB.", run.Output);
                var sent = Assert.Single(LoaderRun.Stored<PPCatalog>());
                // Name, label and the comma-joined marketplace ids are compared in one string; the
                // expected value holds exactly one marketplace id.
                Assert.Equal("AjusteDireto Ajuste Direto 7", sent.Name + " " + sent.Label + " " + string.Join(",", sent.MarketplaceIds));
                var revisions = ProcedureProfileCatalog.Repository.GetAll().Where(c => c.UniqueName == "AjusteDireto").ToList();
                // Revisions come back in id order: the ACTIVE one edited above, then a newer READY
                // one. The newest revision is therefore no longer active, which is why the second
                // run below sends nothing.
                Assert.Equal(new[] { "ACTIVE", "READY" }, revisions.Select(c => c.State.ToString()));

                run.RunWell();

                Assert.Contains("0 PPCatalogs Loaded from DB.", run.Output);
                Assert.Single(LoaderRun.Stored<PPCatalog>());
            }
        }

        [Theory]
        [InlineData("Privado", "ACTIVE", false)]
        [InlineData("AjusteDireto", "READY", true)]
        public void CatalogThatIsNotActiveAndPublicIsNotSent(string uniqueName, string state, bool inPublicSearch)
        {
            using (var run = AfterStaticLoad(uniqueName, state, inPublicSearch))
            {
                run.RunWell();

                Assert.Contains("0 PPCatalogs Loaded from DB.", run.Output);
                Assert.Empty(LoaderRun.Stored<PPCatalog>());
            }
        }

        [Fact]
        public void WithoutTheMarketplaceConfigurationNothingIsSent()
        {
            using (var run = AfterStaticLoad("AjusteDireto", "ACTIVE", true))
            {
                // Run writes the configuration again from Settings, so this change reaches the
                // evolutive run that follows.
                run.Settings["MarketplaceName"] = "MKT2";

                run.RunWell();

                Assert.Contains("0 PPCatalogs Loaded from DB.", run.Output);
                Assert.Empty(LoaderRun.Stored<PPCatalog>());
            }
        }
    }
}
