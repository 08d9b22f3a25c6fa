/*
 * Creates stored revisions of procedure catalogs. The two transactions read their Input and look
 * up the catalog's configuration document through ConfigurationDocument.Find. When no document is
 * stored, they set Output.ErrorMessage and stop; otherwise they persist a new catalog entity. That
 * entity is revision 1 for a new version, or the given catalog's revision plus one. The static
 * Create does the same for a profile catalog built from the raw profile file, but it first
 * deserializes and validates the content, so an invalid profile returns its error text and changes
 * nothing. ExtractTranslatorSentences builds label texts keyed by the profile name.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using AlneDex.Entities.Marketplace.ProcedureProfile;
using AlneDex.ProcurementProcedureProfile.MetaModel;
using Fenlalio.CommonLibrary.BusinessTransactions;
using Fenlalio.CommonLibrary.DBLoaderBase;
using Fenlalio.CommonLibrary.Entities;
using Document = Fenlalio.CommonLibrary.Entities.Documents.Document;

namespace AlneDex.BLTemplate.Entities.ProcedureProfile.BusinessTransactions
{
    /// <summary>
    /// Shared by both transactions: ErrorMessage stays null when Execute stores a revision and is
    /// set only when the configuration document is not found.
    /// </summary>
    public class CreateCatalogRevisionBusinessTransactionOutput
    {
        public string ErrorMessage { get; set; }
    }

    /// <summary>Stores a documents catalog: a new one as version 1, an existing one as its next revision.</summary>
    public class CreateProcedureDocumentsCatalogRevisionBusinessTransaction : BusinessTransaction
    {
        /// <summary>
        /// Takes its context from the loader; Input must be set before Execute runs, since Execute
        /// reads it without a check.
        /// </summary>
        public CreateProcedureDocumentsCatalogRevisionBusinessTransaction(AlneDexDBLoaderBase loader)
            : base("CreateProcedureDocumentsCatalogRevision", loader.Context)
        {
        }

        public CreateProcedureDocumentsCatalogRevisionBusinessTransactionInput Input { get; set; }

        /// <summary>
        /// Created together with the transaction, so callers can read ErrorMessage after Execute
        /// without a null check.
        /// </summary>
        public CreateCatalogRevisionBusinessTransactionOutput Output { get; } = new CreateCatalogRevisionBusinessTransactionOutput();

        public void Execute()
        {
            var catalog = Input.ProcedureDocumentsCatalog;
            // The check runs before any entity is built, so a missing document leaves nothing
            // persisted.
            if (ConfigurationDocument.Find(catalog.ConfigurationFileId) == null)
            {
                Output.ErrorMessage = string.Format("The configuration document {0} of the procedure documents catalog is not stored.", catalog.ConfigurationFileId);
                return;
            }
            // NewVersion starts a fresh line at version 1, revision 1, whatever the input holds;
            // otherwise the version is kept and the revision raised, so version 3 revision 2 gives
            // version 3 revision 3. The input catalog itself is not persisted; a new entity is.
            var revision = Input.NewVersion
                ? new ProcedureDocumentsCatalog { CatalogVersion = 1, RevisionNumber = 1 }
                : new ProcedureDocumentsCatalog { CatalogVersion = catalog.CatalogVersion, RevisionNumber = catalog.RevisionNumber + 1 };
            revision.ConfigurationFileId = catalog.ConfigurationFileId;
            revision.Persist();
            // Writes the stored version back onto the input catalog, so after a new version the
            // caller's object reads 1; with NewVersion false the value stays the same.
            catalog.CatalogVersion = revision.CatalogVersion;
        }
    }

    /// <summary>
    /// ProcedureDocumentsCatalog must be non-null, because Execute dereferences it on its first
    /// step.
    /// </summary>
    public class CreateProcedureDocumentsCatalogRevisionBusinessTransactionInput
    {
        public bool NewVersion { get; set; }

        public ProcedureDocumentsCatalog ProcedureDocumentsCatalog { get; set; }
    }

    /// <summary>Stores a type validation catalog, under the file name of its configuration document.</summary>
    public class CreateProcedureTypeValidationCatalogRevisionBusinessTransaction : BusinessTransaction
    {
        public CreateProcedureTypeValidationCatalogRevisionBusinessTransaction(AlneDexDBLoaderBase loader)
            : base("CreateProcedureTypeValidationCatalogRevision", loader.Context)
        {
        }

        public CreateProcedureTypeValidationCatalogRevisionBusinessTransactionInput Input { get; set; }

        public CreateCatalogRevisionBusinessTransactionOutput Output { get; } = new CreateCatalogRevisionBusinessTransactionOutput();

        public void Execute()
        {
            var catalog = Input.ProcedureTypeValidationCatalog;
            // The document is kept because its Name becomes the FileName under which
            // GetCurrentProcedureTypeValidationCatalog later finds the revision.
            var document = ConfigurationDocument.Find(catalog.ConfigurationFileId);
            if (document == null)
            {
                Output.ErrorMessage = string.Format("The configuration document {0} of the procedure type validation catalog is not stored.", catalog.ConfigurationFileId);
                return;
            }
            // Unlike the documents catalog, nothing is written back to the input, and the state
            // comes from Input.State rather than from the catalog. For example, revision 4 with
            // NewVersion false stores revision 5, and NewVersion true stores revision 1.
            new ProcedureTypeValidationCatalog
            {
                FileName = document.Name,
                RevisionNumber = Input.NewVersion ? 1 : catalog.RevisionNumber + 1,
                ConfigurationFileId = catalog.ConfigurationFileId,
                State = Input.State
            }.Persist();
        }
    }

    public class CreateProcedureTypeValidationCatalogRevisionBusinessTransactionInput
    {
        public bool NewVersion { get; set; }

        public ProcedureTypeValidationCatalog ProcedureTypeValidationCatalog { get; set; }

        public ProcedureProfileCatalogStateEnum State { get; set; }
    }

    /// <summary>
    /// Returns null when no stored Document has the id, which both Execute methods turn into an
    /// error message.
    /// </summary>
    internal static class ConfigurationDocument
    {
        public static Document Find(long id)
        {
            // Scans the stored documents and takes the first whose Id matches.
            return new EntityRepository<Document>().GetAll().FirstOrDefault(d => d.Id == id);
        }
    }

    public static class CreateProcedureProfileCatalogRevisionBusinessTransaction
    {
        /// <summary>
        /// Makes the catalog a revision of the profile in content: a new catalog when newVersion,
        /// else the next revision of the catalog given, handed back through catalog. Returns the
        /// profile's validation errors, or null when it was made; it is stored only when save.
        /// </summary>
        public static string Create(ref ProcedureProfileCatalog catalog, byte[] content, bool newVersion, ProcedureDocumentsCatalog documentsCatalog, bool save)
        {
            // Reads the bytes as ProcedureProfile XML; content the XmlSerializer cannot read
            // throws here instead of coming back as an error string.
            var profile = ProcurementProcedureProfileConfiguration.Deserialize(new MemoryStream(content));
            // Validate returns an empty builder for a valid profile, so any text means at least
            // one error line.
            var errors = profile.Validate().ToString();
            if (errors.Length > 0) return errors;

            // With newVersion, the given object is changed in place. Otherwise a copy takes over
            // its identity, version, state and flags, so the original object stays untouched.
            // Label, Content and DocumentsCatalogVersion are not copied because they are set below
            // from the new file.
            var revision = newVersion ? catalog : new ProcedureProfileCatalog
            {
                UniqueName = catalog.UniqueName,
                Name = catalog.Name,
                CatalogVersion = catalog.CatalogVersion,
                RevisionNumber = catalog.RevisionNumber,
                ConfigurationFileId = catalog.ConfigurationFileId,
                DisplayInPublicSearch = catalog.DisplayInPublicSearch,
                State = catalog.State
            };
            // In both branches the number rises by one from the catalog's own value; for example,
            // a copy of revision 2 becomes revision 3.
            revision.RevisionNumber++;
            revision.Label = profile.Label;
            // Records the documents catalog version that the profile revision goes with;
            // documentsCatalog must not be null.
            revision.DocumentsCatalogVersion = documentsCatalog.CatalogVersion;
            revision.Content = content;
            // With save false nothing is stored, but catalog still receives the built revision.
            if (save) revision.Persist();
            // Replacing the caller's reference is why catalog is passed by ref; on the error path
            // above, the reference is left as it was.
            catalog = revision;
            return null;
        }

        /// <summary>The labels of the profile, its documents and its workflows, keyed alike for every version.</summary>
        public static Dictionary<string, string> ExtractTranslatorSentences(AlneDex.ProcurementProcedureProfile.MetaModel.ProcedureProfile profile, CultureInfo culture, ProcedureProfileCatalog catalog, ProcedureDocumentsCatalog documentsCatalog)
        {
            // For a profile named P, the keys are ProcedureProfile_P_Label,
            // ProcedureProfile_P_Document_D_Label for a document D, and
            // ProcedureProfile_P_Workflow_W_Label for a workflow W.
            var prefix = "ProcedureProfile_" + profile.Name + "_";
            var sentences = new Dictionary<string, string> { { prefix + "Label", profile.Label } };
            // The indexer is used rather than Add, so a repeated document or workflow UniqueName
            // keeps the last label instead of throwing.
            foreach (var document in profile.Documents)
                sentences[prefix + "Document_" + document.UniqueName + "_Label"] = document.Label;
            foreach (var workflow in profile.Workflows)
                sentences[prefix + "Workflow_" + workflow.UniqueName + "_Label"] = workflow.Label;
            return sentences;
        }
    }
}
