/*
 * Tests the loader's procedure-profile import. A plain static load stores nine profile catalogs
 * with their localized sentences, and a second run on the same store appends a new revision of
 * each catalog and leaves the first rows unchanged. A profile with MarketCode ES is only validated
 * while PT profiles are imported, and a profile that cannot become a catalog fails the run before
 * anything is stored. Each test works inside a LoaderRun block: it writes files and settings
 * first, runs the loader, then reads the stored entities back with LoaderRun.Stored.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using AlneDex.Entities.Marketplace.Helpers;
using AlneDex.Entities.Marketplace.ProcedureProfile;
using Fenlalio.CommonLibrary.BusinessTransactions;
using Newtonsoft.Json;
using Xunit;

namespace AlneDex.DataBase.Loader.Tests
{
    public class ProfileCatalogTests
    {
        /// <summary>
        /// One buyer-side document, put inside every profile these tests write so that the profiles
        /// differ only in their own attributes.
        /// </summary>
        private const string Documents = "<Documents><Document UniqueName=\"Invitation\" Label=\"Convite\" BelongsTo=\"Buyer\" /></Documents>";

        [Fact]
        public void StaticLoadImportsEachProfileAsCatalogRevisions()
        {
            using (var run = new LoaderRun())
            {
                run.RunWell();
                var first = LoaderRun.Stored<ProcedureProfileCatalog>();
                // Nine rows with nine distinct name_version keys: ConcursoPublico has versions 1
                // and 2, so no name and version pair is stored twice.
                Assert.Equal(9, first.Count);
                Assert.Equal(9, first.Select(c => c.UniqueName + "_" + c.CatalogVersion).Distinct().Count());
                // Of the two ConcursoPublico versions only version 2 is READY, and the next
                // assertion requires every other profile to be READY too.
                Assert.Equal(ProcedureProfileCatalogStateEnum.DEPRECATED, first.Single(c => c.UniqueName == "ConcursoPublico" && c.CatalogVersion == 1).State);
                Assert.Equal(ProcedureProfileCatalogStateEnum.READY, first.Single(c => c.UniqueName == "ConcursoPublico" && c.CatalogVersion == 2).State);
                Assert.All(first.Where(c => c.UniqueName != "ConcursoPublico"), c => Assert.Equal(ProcedureProfileCatalogStateEnum.READY, c.State));
                // Single requires that exactly one catalog, ConcursoPublico, has version 2.
                Assert.Equal("Concurso Público (2024)", first.Single(c => c.CatalogVersion == 2).Label);
                Assert.Equal(1, ProcedureDocumentsCatalog.Repository.GetProcedureDocumentsCatalogByVersion(1).RevisionNumber);
                Assert.NotNull(ProcedureTypeValidationCatalog.Repository.GetCurrentProcedureTypeValidationCatalog("ProcedureTypeValidation.xml"));

                var sentences = LoaderRun.Stored<Sentence>();
                // The en sentence carries the same Portuguese text as pt-PT, so the English label
                // is filled from the profile's own label.
                Assert.Equal("Concurso Público Urgente", sentences.Single(s => s.Key == "ProcedureProfile_ConcursoPublicoUrgente_Label" && s.Culture == "pt-PT").Text);
                Assert.Equal("Concurso Público Urgente", sentences.Single(s => s.Key == "ProcedureProfile_ConcursoPublicoUrgente_Label" && s.Culture == "en").Text);
                Assert.Equal("Esclarecimentos", sentences.Single(s => s.Key == "ProcedureProfile_ConcursoPublico_Document_Clarifications_Label" && s.Culture == "pt-PT").Text);
                // Only one sentence exists for this label, so this profile's label is stored for a
                // single culture.
                Assert.Single(sentences, s => s.Key == "ProcedureProfile_ContratacaoExcluida_Label");

                // A second run against the same stored data, to check how existing catalogs are
                // revised.
                run.RunWell();
                var all = LoaderRun.Stored<ProcedureProfileCatalog>();
                // 18 = 9 + 9: the second run appends a row for every catalog instead of rewriting
                // the first nine.
                Assert.Equal(18, all.Count);
                // The JSON comparison checks that every field of the first nine rows is unchanged
                // by the second run.
                Assert.Equal(JsonConvert.SerializeObject(first), JsonConvert.SerializeObject(all.Take(9)));
                Assert.All(all.Skip(9), c => Assert.Equal(2, c.RevisionNumber));
                // Looked up by name alone, the first row returned for ConcursoPublico is the
                // DEPRECATED one. With version 2 given, the row returned is revision 2.
                Assert.Equal(ProcedureProfileCatalogStateEnum.DEPRECATED, ProcedureProfileCatalog.Repository.GetProcedureProfileCatalogByName("ConcursoPublico")[0].State);
                Assert.Equal(2, ProcedureProfileCatalog.Repository.GetProcedureProfileCatalogByName("ConcursoPublico", 2)[0].RevisionNumber);
                // The documents catalog and the validation catalog are also revised to 2 by the
                // second run.
                Assert.Equal(2, ProcedureDocumentsCatalog.Repository.GetProcedureDocumentsCatalogByVersion(1).RevisionNumber);
                Assert.Equal(2, ProcedureTypeValidationCatalog.Repository.GetCurrentProcedureTypeValidationCatalog("ProcedureTypeValidation.xml").RevisionNumber);
            }
        }

        [Fact]
        public void ProfileOfInactiveMarketIsOnlyValidated()
        {
            using (var run = new LoaderRun())
            {
                // Only Imported has MarketCode PT. Valid and Invalid use ES. Invalid has no Name
                // and repeats the Proposal document, so it has two separate errors.
                run.Write("profiles/Imported.xml", $"<ProcedureProfile Name=\"Imported\" Label=\"Imported\" MarketCode=\"PT\" DefaultLanguage=\"EN\">{Documents}</ProcedureProfile>");
                run.Write("profiles/Valid.xml", $"<ProcedureProfile Name=\"Valid\" Label=\"Valid\" MarketCode=\"ES\" DefaultLanguage=\"EN\">{Documents}</ProcedureProfile>");
                run.Write("profiles/Invalid.xml", "<ProcedureProfile Label=\"Invalid\" MarketCode=\"ES\" DefaultLanguage=\"EN\"><Documents>" +
                          "<Document UniqueName=\"Proposal\" /><Document UniqueName=\"Proposal\" /></Documents></ProcedureProfile>");
                // Points the loader at the files written above in place of its usual profile
                // folder.
                run.Settings["ProcedureProfilesFolder"] = run.Root + "/profiles/";

                run.RunWell();

                Assert.Equal(new[] { "Imported" }, LoaderRun.Stored<ProcedureProfileCatalog>().Select(c => c.UniqueName));
                Assert.Contains("PPC Valid will not be imported, only VALIDATED. Validating... OK", run.Output);
                // Both errors appear after "Errors:", one per line, so validation reports every
                // problem rather than stopping at the first.
                Assert.Contains("PPC Invalid will not be imported, only VALIDATED. Validating... NOT OK\nErrors: The procedure profile has no Name.\nThe document UniqueName 'Proposal' appears 2 times.", run.Output);
            }
        }

        /// <summary>
        /// The first case fails on a document with no UniqueName. The second expects the
        /// FormatException text of a failed number parse for a file named Broken_V2b.xml.
        /// </summary>
        [Theory]
        [InlineData("Broken.xml", "<ProcedureProfile Name=\"Broken\" MarketCode=\"PT\" DefaultLanguage=\"EN\"><Documents><Document Label=\"No name\" /></Documents></ProcedureProfile>", "The document 'No name' has no UniqueName.")]
        [InlineData("Broken_V2b.xml", "<ProcedureProfile Name=\"Broken\" MarketCode=\"PT\" DefaultLanguage=\"EN\" />", "Error: Input string was not in a correct format")]
        public void ImportedProfileThatCannotBeMadeACatalogStopsTheLoad(string fileName, string content, string error)
        {
            using (var run = new LoaderRun())
            {
                run.Write("profiles/" + fileName, content);
                run.Write("profiles/Imported.xml", $"<ProcedureProfile Name=\"Imported\" Label=\"Imported\" MarketCode=\"PT\" DefaultLanguage=\"EN\">{Documents}</ProcedureProfile>");
                run.Settings["ProcedureProfilesFolder"] = run.Root + "/profiles/";

                // A failed load shows up as a nonzero return value rather than an exception.
                Assert.NotEqual(0, run.Run());

                Assert.Contains(error, run.Output);
                // Even the valid PT profile is not stored, and the resource-assembly step that
                // follows never starts.
                Assert.Empty(LoaderRun.Stored<ProcedureProfileCatalog>());
                Assert.DoesNotContain("Loading Resource Assemblies", run.Output);
            }
        }

        [Fact]
        public void PersistSentencesENLeavesAnExistingEnglishTextAlone()
        {
            using (new LoaderRun())
            {
                var english = CultureInfo.GetCultureInfo("EN");
                // The second call offers new text for K and a new key L. Only L is added, so an
                // English text that already exists is kept.
                EntitiesHelper.PersistSentencesEN("P", "ProcedureProfile", english, new Dictionary<string, string> { { "K", "first" } }, BusinessTransaction.CurrentContext);
                EntitiesHelper.PersistSentencesEN("P", "ProcedureProfile", english, new Dictionary<string, string> { { "K", "second" }, { "L", "other" } }, BusinessTransaction.CurrentContext);
                Assert.Equal(new[] { "K first", "L other" }, LoaderRun.Stored<Sentence>().Select(s => s.Key + " " + s.Text));

                // PersistSentences, unlike the EN variant, overwrites K's text and leaves L as it
                // was.
                EntitiesHelper.PersistSentences("P", "ProcedureProfile", english, new Dictionary<string, string> { { "K", "third" } }, BusinessTransaction.CurrentContext);
                Assert.Equal(new[] { "K third", "L other" }, LoaderRun.Stored<Sentence>().Select(s => s.Key + " " + s.Text));
            }
        }
    }
}
