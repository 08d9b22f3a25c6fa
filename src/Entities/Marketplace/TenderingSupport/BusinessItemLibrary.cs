/*
 * Builds business item library entries from an XML item file and stores them. The public
 * constructor reads the root element's child elements into the properties.
 * SaveBusinessItemLibraryBusinessTransaction persists the entry set in its Input, and the
 * repository finds a stored entry by UniqueName.
 */
using System.Linq;
using System.Xml;
using Fenlalio.CommonLibrary.Entities;

namespace AlneDex.Entities.Marketplace.TenderingSupport
{
    /// <summary>An item of the business item library, read from its item file.</summary>
    public class BusinessItemLibrary : BaseEntity
    {
        public static readonly BusinessItemLibraryRepository Repository = new BusinessItemLibraryRepository();

        /// <summary>
        /// Code outside this class can build an entry only from an XmlDocument.
        /// </summary>
        private BusinessItemLibrary()
        {
        }

        public BusinessItemLibrary(XmlDocument document)
        {
            var root = document.DocumentElement;
            // A missing child element leaves its property null through ?. instead of throwing; the
            // document must have a root element.
            UniqueName = root["UniqueName"]?.InnerText;
            Label = root["Label"]?.InnerText;
            Description = root["Description"]?.InnerText;
            Type = root["Type"]?.InnerText;
            // Only the exact lowercase text true sets the flag; True, 1 or a missing element give
            // false.
            AllowChapters = root["AllowChapters"]?.InnerText == "true";
            AllowComments = root["AllowComments"]?.InnerText == "true";
            // InnerXml keeps the child markup as text, where the fields above take only InnerText.
            Configuration = root["Configuration"]?.InnerXml;
        }

        public string UniqueName { get; set; }

        public string Label { get; set; }

        public string Description { get; set; }

        public string Type { get; set; }

        public bool AllowChapters { get; set; }

        public bool AllowComments { get; set; }

        public string Configuration { get; set; }

        public class BusinessItemLibraryRepository : EntityRepository<BusinessItemLibrary>
        {
            /// <summary>The stored item of that UniqueName, or null.</summary>
            public BusinessItemLibrary BusinessItemLibraryGetByUniqueName(string uniqueName)
            {
                // Scans every stored item and returns the first with that UniqueName, so a
                // repeated name returns whichever GetAll yields first.
                return GetAll().FirstOrDefault(i => i.UniqueName == uniqueName);
            }
        }
    }
}

namespace AlneDex.Entities.Marketplace.TenderingSupport.BusinessTransactions
{
    using Fenlalio.CommonLibrary.BusinessTransactions;
    using Fenlalio.CommonLibrary.DBLoaderBase;

    public class SaveBusinessItemLibraryBusinessTransaction : BusinessTransaction
    {
        public SaveBusinessItemLibraryBusinessTransaction(AlneDexDBLoaderBase loader)
            : base("SaveBusinessItemLibrary", loader.Context)
        {
        }

        public SaveBusinessItemLibraryBusinessTransactionInput Input { get; set; }

        /// <summary>Stores the item, or updates it when it is stored already.</summary>
        public void Execute()
        {
            // BusinessItemLibrary2Save must be set; this step makes no lookup by UniqueName before
            // persisting.
            Input.BusinessItemLibrary2Save.Persist();
        }
    }

    public class SaveBusinessItemLibraryBusinessTransactionInput
    {
        public BusinessItemLibrary BusinessItemLibrary2Save { get; set; }
    }
}
