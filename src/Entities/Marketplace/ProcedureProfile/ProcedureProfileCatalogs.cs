/*
 * Defines the stored catalogs of procedure profiles, procedure documents and type validation, each
 * kept as a series of revisions. Storing a revision adds a new entity and leaves older ones as
 * they are. Each repository reads every stored row, filters it, and takes the highest
 * RevisionNumber as current. Profile catalogs also hold the profile's XML file in Content and
 * deserialize it again on each read of MetaModel.
 */
using System.IO;
using System.Linq;
using AlneDex.ProcurementProcedureProfile.MetaModel;
using Fenlalio.CommonLibrary.Entities;
using Newtonsoft.Json;

namespace AlneDex.Entities.Marketplace.ProcedureProfile
{
    /// <summary>
    /// Used by both profile catalogs and type validation catalogs; GetProcedureProfileCatalogByName
    /// can filter on it.
    /// </summary>
    public enum ProcedureProfileCatalogStateEnum
    {
        READY,
        DEPRECATED,
        ACTIVE
    }

    /// <summary>
    /// Each catalog is kept in revisions: a revision is a new stored catalog with the same name
    /// and version and the next revision number; the lookups give the latest revision.
    /// </summary>
    public class ProcedureProfileCatalogGenerated : BaseEntity
    {
        public static readonly ProcedureProfileCatalogRepository Repository = new ProcedureProfileCatalogRepository();

        public class ProcedureProfileCatalogRepository : EntityRepository<ProcedureProfileCatalog>
        {
            /// <summary>The latest revision of each version of the name, lowest version first.</summary>
            public EntityList<ProcedureProfileCatalog> GetProcedureProfileCatalogByName(string name, int? version = null, ProcedureProfileCatalogStateEnum? state = null)
            {
                var catalogs = new EntityList<ProcedureProfileCatalog>();
                // For example, rows for name N with (version 1, revision 1), (1, 2) and (2, 1)
                // give the (1, 2) and (2, 1) rows. The state filter runs after the latest revision
                // is picked, so a version is left out when its latest revision has another state,
                // even if an older revision matches.
                catalogs.AddRange(GetAll()
                    .Where(c => c.UniqueName == name && (version == null || c.CatalogVersion == version))
                    .GroupBy(c => c.CatalogVersion)
                    .Select(g => g.OrderBy(c => c.RevisionNumber).Last())
                    .Where(c => state == null || c.State == state)
                    .OrderBy(c => c.CatalogVersion));
                return catalogs;
            }

            /// <summary>
            /// Persists each catalog in list order; an empty list stores nothing.
            /// </summary>
            public void Save(EntityList<ProcedureProfileCatalog> catalogs)
            {
                foreach (var catalog in catalogs)
                {
                    catalog.Persist();
                }
            }
        }
    }

    public class ProcedureProfileCatalog : ProcedureProfileCatalogGenerated
    {
        public string UniqueName { get; set; }

        public string Name { get; set; }

        public string Label { get; set; }

        /// <summary>
        /// Defaults to 1, so a catalog built without a version belongs to the first version.
        /// </summary>
        public int CatalogVersion { get; set; } = 1;

        /// <summary>
        /// Zero on a new object; Create raises it by one before storing, so a first revision is
        /// stored as 1.
        /// </summary>
        public int RevisionNumber { get; set; }

        public int DocumentsCatalogVersion { get; set; }

        public long ConfigurationFileId { get; set; }

        public bool DisplayInPublicSearch { get; set; }

        public ProcedureProfileCatalogStateEnum State { get; set; }

        /// <summary>The profile's configuration file.</summary>
        public byte[] Content { get; set; }

        /// <summary>
        /// Kept out of JSON because it is derived from Content. Each read parses the bytes again
        /// and returns a new object, and a null Content throws from the MemoryStream constructor.
        /// </summary>
        [JsonIgnore]
        public ProcurementProcedureProfile.MetaModel.ProcedureProfile MetaModel
        {
            get { return ProcurementProcedureProfileConfiguration.Deserialize(new MemoryStream(Content)); }
        }
    }

    public class ProcedureDocumentsCatalog : BaseEntity
    {
        public static readonly ProcedureDocumentsCatalogRepository Repository = new ProcedureDocumentsCatalogRepository();

        public int CatalogVersion { get; set; }

        public int RevisionNumber { get; set; }

        public long ConfigurationFileId { get; set; }

        public class ProcedureDocumentsCatalogRepository : EntityRepository<ProcedureDocumentsCatalog>
        {
            /// <summary>The latest revision of that version, or null.</summary>
            public ProcedureDocumentsCatalog GetProcedureDocumentsCatalogByVersion(int version)
            {
                // Among the revisions of that version the highest RevisionNumber wins;
                // LastOrDefault gives null when the version has none.
                return GetAll().Where(c => c.CatalogVersion == version).OrderBy(c => c.RevisionNumber).LastOrDefault();
            }
        }
    }

    public class ProcedureTypeValidationCatalog : BaseEntity
    {
        public static readonly ProcedureTypeValidationCatalogRepository Repository = new ProcedureTypeValidationCatalogRepository();

        /// <summary>The file name of the configuration document.</summary>
        public string FileName { get; set; }

        public int RevisionNumber { get; set; }

        public long ConfigurationFileId { get; set; }

        public ProcedureProfileCatalogStateEnum State { get; set; }

        public class ProcedureTypeValidationCatalogRepository : EntityRepository<ProcedureTypeValidationCatalog>
        {
            /// <summary>The latest revision stored under that file name, or null.</summary>
            public ProcedureTypeValidationCatalog GetCurrentProcedureTypeValidationCatalog(string fileName)
            {
                // The highest RevisionNumber under that FileName is taken as current, whatever its
                // State.
                return GetAll().Where(c => c.FileName == fileName).OrderBy(c => c.RevisionNumber).LastOrDefault();
            }
        }
    }
}
