namespace AlneDex.DataBase.Loader
{
    using System.Xml;
    using System.Collections.Generic;
    using System.Configuration;
    using System.IO;
    using Fenlalio.CommonLibrary.Collections;
    using Fenlalio.CommonLibrary.Common.SpecificFileTypes;
    using System.Windows.Forms;
    using System;
    using AlneDex.Entities.Marketplace;
    using AlneDex.Entities.Marketplace.ProcedureProfile;
    using AlneDex.Entities.Marketplace.TenderingSupport;
    using AlneDex.Entities.Marketplace.References;

    using AlneDex.Entities.Marketplace.Workflow;
    using Fenlalio.CommonLibrary.DBLoaderBase;
    
    using AlneDex.Entities.Marketplace.ProcedureTeams;
    using AlneDex.Entities.Marketplace.TenderingSupport.BusinessTransactions;

    using Fenlalio.CommonLibrary.Common;
    

    public partial class AlneDexDBLoader : AlneDexDBLoaderBase
    {
        #region Fields

        /// <summary>
        /// Name of the AppSetting containing a local filepath to the xml configuration file which contains the procurement document model definition.
        /// </summary>
        private const string DOCUMENTS_CONFIGURATION_APP_SETTINGS_KEY_NAME = "DocumentsConfigurationFilePath";

        /// <summary>
        /// Name of the AppSetting containing a local filepath to the xml configuration file which contains the procedure type validation definition.
        /// </summary>
        private const string PROCEDURE_TYPE_VALIDATIONS_APP_SETTINGS_KEY_NAME = "ProcedureTypeValidationConfigurationFilePath";

        /// <summary>
        /// Name of the AppSetting containing a local directory path to the xml configuration file which contains the procedure profile catalogs
        /// </summary>
        private const string PROCEDURE_PROFILE_APP_SETTINGS_KEY_NAME = "ProcedureProfilesFolder";

        /// <summary>
        /// Name of the AppSetting containing a local directory path to the xml configuration files of the business item library
        /// </summary>
        private const string BUSINESS_ITEM_LIBRARY_APP_SETTINGS_KEY_NAME = "BusinessItemConfigurationsFolder";
        private const string FUNCTIONAL_DOMAIN_DIR = "FunctionalDomain";
        private const string PROCEDURE_DOC_CONFIG_DIR = "ProcurementDocs";
       
        /// <summary>
        /// Built by plain concatenation, so the ResourcesFolder setting must end with a separator
        /// for this relative path to resolve.
        /// </summary>
        private string LOCAL_PROPERTIES_FILE_PATH = ConfigurationManager.AppSettings["ResourcesFolder"] + @"..\..\0_Scripts\Properties\local.properties";
        private Random _randomNumbers;
        private string _executableDir;

        private CompanyRef compRefBuyer;
        private UserRef userRefBuyer;
        private CompanyRef compRefSupplier;
        private UserRef userRefSupplier;
        private CompanyRef compRefSupplierVC;
        private UserRef userRefSupplierVC;
        private UsersGroup defaultTeam;
        private ApprovalWorkflow openWorkflow;
        private List<long> defaultTeamsIdsFenlalioConnect;
        private UsersGroup juriTeam;
        private UsersGroup gestaoProcedimentoTeam;
        private UsersGroup creatorTeam;
        private UsersGroup approverTeam;
        private UsersGroup buyerTeam;
        public bool LoadProcedureProfilesOnly;
        private CustomList<string> catalogNames;

        #endregion

        #region Properties



        public Random RandomNumbers
        {
            // Created lazily on first access; a value assigned through the setter replaces it,
            // which allows a seeded generator.
            get
            {
                if (_randomNumbers == null)
                {
                    _randomNumbers = new Random();
                }
                return _randomNumbers;
            }
            set
            {
                _randomNumbers = value;
            }
        }

        public string ExecutableDir
        {
            get
            {
                if (string.IsNullOrEmpty(_executableDir))
                {
                    // Get the full name of the executable.
                    string fullname = Application.ExecutablePath;
                    // Create a FileInfo object.
                    FileInfo fInfo = new FileInfo(fullname);
                    // Directory is the directory which contains the executable.
                    // The result is two levels above it.
                    _executableDir = fInfo.Directory.Parent.Parent.FullName;
                }

                return _executableDir;
            }
        }

        #endregion

        #region Constructors

        public AlneDexDBLoader(string responsibleUser, string loggedCompanyCode, string cultureCode)
            : base(responsibleUser, loggedCompanyCode, cultureCode)
        {

        }

        #endregion

        #region Instance Methods

        /// <summary>
        /// Usually is the default data to be setup for Tests, and eventually needs for development.
        /// </summary>
        public override void LoadStaticData()
        {
            // Library items are saved before templates and profile catalogs, which are loaded
            // after them and may build on them.
            LoadBusinessItemLibrary();
            LoadQuestionnaireTemplates();
            catalogNames=LoadProfileCatalogs();
            LoadResourcesAssemblys();
        }

        /// <summary>
        /// Usually it is a small subset of the entire Data, to test initial scenarios within the parameterized Business Transactions.
        /// </summary>
        public override void LoadTestData()
        {
            // Only rebuilt when LoadStaticData has not run first in this instance; otherwise the
            // names returned by LoadProfileCatalogs are reused, so both sources must yield the
            // same catalog names.
            if (catalogNames == null)
            {
                catalogNames = new CustomList<string>();
                string[] filePaths = Directory.GetFiles(ConfigurationManager.AppSettings[PROCEDURE_PROFILE_APP_SETTINGS_KEY_NAME], "*.xml");
                foreach (string fileName in filePaths)
                {
                    // Keeps the file name without its folder and extension, so
                    // "C:\Profiles\Works.xml" becomes "Works", whatever the separator.
                    catalogNames.Add(Path.GetFileNameWithoutExtension(fileName));
                }
            }
            // The user and company come first, as every later part reads them; the teams and
            // the workflow come before the procedure teams that name them, and the document
            // references and statuses before the payment statuses that link them.
            LoadUserAndCompany();
            LoadTeam();
            LoadOpenWorkflow();
            LoadProcedureTeams(catalogNames);
            LoadProcedureTeamsFenlalioConnect();
            LoadDocumentReferences();
            LoadStatus();
            LoadPaymentStatus();
            LoadPPCatalogsEvolutives();
        }

        /// <summary>
        /// Usually it is a small subset of the entire Data, to evaluate evolutive scenarios within the parameterized business transactions.
        /// </summary>
        public override void LoadEvolutiveData()
        {
            // Unlike LoadStaticData, this does not assign catalogNames, so
            // LoadPPCatalogsEvolutives sees whatever value the field already holds.
            LoadBusinessItemLibrary();
            LoadProfileCatalogs();
            LoadPPCatalogsEvolutives();
            LoadResourcesAssemblys();
        }

        #endregion

        
        #region Profile
        private XmlNodeList LoadBusinessItemLibraryXml()
        {
            XmlDocument doc = LoadXmlDocumentNodes("BusinessItemLibrary");
            return doc.GetElementsByTagName("Item");
        }

        private void LoadBusinessItemLibrary()
        {
            var nodes = LoadBusinessItemLibraryXml();
            string path = ConfigurationManager.AppSettings[BUSINESS_ITEM_LIBRARY_APP_SETTINGS_KEY_NAME];
            // Empty or missing item lists leave the library unchanged.
            if (nodes != null && nodes.Count > 0)
            {
                var itemDocs = new CustomList<BusinessItemLibrary>();
                foreach (XmlNode itemNode in nodes)
                {
                    System.Console.Out.Write(string.Format("Loading {0} ..", itemNode.InnerText));
                    // Each Item element's text names a file in the
                    // BusinessItemConfigurationsFolder setting, without the ".xml" extension.
                    string itemPath = Path.Combine(path, itemNode.InnerText + ".xml");
                    XmlDocument item;
                    // A file that fails to load is skipped without saving, yet the DONE line is
                    // still printed for it.
                    if (XmlHelper.LoadXmlFile(itemPath, out item))
                    {
                        var libraryItem = new BusinessItemLibrary(item);
                        // Items are matched by UniqueName, so a file already loaded updates the
                        // stored item instead of adding a duplicate. Only the six fields copied
                        // below are refreshed; anything else on the stored item keeps its current
                        // value.
                        var CurrentLibraryItem = BusinessItemLibrary.Repository.BusinessItemLibraryGetByUniqueName(libraryItem.UniqueName);
                        if (CurrentLibraryItem!= null)
                        {
                            CurrentLibraryItem.AllowChapters = libraryItem.AllowChapters;
                            CurrentLibraryItem.AllowComments = libraryItem.AllowComments;
                            CurrentLibraryItem.Label = libraryItem.Label;
                            CurrentLibraryItem.Description = libraryItem.Description;
                            CurrentLibraryItem.Configuration = libraryItem.Configuration;
                            CurrentLibraryItem.Type = libraryItem.Type;
                            
                            // The stored instance is saved rather than the freshly parsed one, so
                            // the update keeps the existing identity.
                            libraryItem = CurrentLibraryItem;
                        }
                
                        var businessTransaction = new SaveBusinessItemLibraryBusinessTransaction(this);
                        try
                        {
                            businessTransaction.Input = new SaveBusinessItemLibraryBusinessTransactionInput();
                            businessTransaction.Input.BusinessItemLibrary2Save = libraryItem;
                            businessTransaction.Execute();

                        }
                        finally
                        {
                            if (businessTransaction != null)
                                businessTransaction.Dispose();
                        }
                    }
                    System.Console.Out.WriteLine(". DONE.\n");
                }
            }
        }

        private void LoadQuestionnaireTemplates()
        {
            LoadFinantialCapacityTemplate();
            LoadTechnicalCapacityTemplate();
            LoadFinantialCapacityTemplateDemo();
            LoadTechnicalCapacityTemplateDemo();

            // The count is fixed text and must be kept in step with the calls above.
            System.Console.Out.WriteLine("4 Templates Loaded.\n");
        }

       
        #endregion

    }
}
