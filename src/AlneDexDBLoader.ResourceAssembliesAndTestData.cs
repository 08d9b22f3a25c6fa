/*
 * Seeds the database with resource-derived data and fixed test records. LoadResourcesAssemblys
 * scans the resource files for view actions and procedure profiles: it stores English description
 * sentences and copies each referenced assembly DLL into a folder under a hash-based name, then
 * hands it to the archive client. LoadUserAndCompany fills the buyer and supplier reference fields
 * that LoadTeam reads later, so it must run first. LoadDocumentReferences and LoadStatus must run
 * before LoadPaymentStatus, which picks their rows back up by position.
 * ShouldImportProcedureProfileCatalog decides from a catalog file's leading ProcedureProfile
 * element whether its market is among the accepted ones.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using AlneDex.Entities.Marketplace.Helpers;
using AlneDex.Entities.Marketplace.ProcedureTeams;
using AlneDex.Entities.Marketplace.References;
using AlneDex.Entities.Marketplace.TenderingSupport;
using AlneDex.Entities.Marketplace.Fenlalioconnect;
using Fenlalio.CommonLibrary.BusinessTransactions;
using Fenlalio.CommonLibrary.Collections;
using Fenlalio.CommonLibrary.Common;
using Fenlalio.CommonLibrary.DBLoaderBase;
using Fenlalio.CommonLibrary.Entities;
using Fenlalio.CommonLibrary.ResourceConfiguration;

namespace AlneDex.DataBase.Loader
{
    public partial class AlneDexDBLoader:AlneDexDBLoaderBase
    {
        /// <summary>
        /// Returns true only when a ProcedureProfile element carries a MarketCode that is a key of
        /// validMarkets; the bool values in the dictionary are never read. An empty file, another
        /// root element or a profile without MarketCode gives false.
        /// </summary>
        private bool ShouldImportProcedureProfileCatalog(string ppcFile, Dictionary<string, bool> validMarkets)
        {
            var import = false;
            using (var fs = File.OpenRead(ppcFile))
            {
                // Fragment conformance lets the reader accept input with no single document root.
                var settings = new XmlReaderSettings
                    {
                        ConformanceLevel = ConformanceLevel.Fragment,
                        IgnoreWhitespace = true,
                        IgnoreComments = true
                    };

                using (var reader = XmlReader.Create(fs, settings))
                {
                    var currentElement = "";
                    while (reader.Read())
                    {
                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            currentElement = reader.Name;
                            // Reading stops at the first element with any other name, including
                            // child elements of the profile. For example, <ProcedureProfile
                            // MarketCode="X"><Step/> sets import from the key "X", then ends the
                            // loop at Step.
                            if (!currentElement.Equals("ProcedureProfile"))
                                break;
                            if (reader.HasAttributes)
                            {
                                for (int i = 0; i < reader.AttributeCount; i++)
                                {
                                    reader.MoveToAttribute(i);
                                    if (reader.Name.Equals("MarketCode"))
                                    {
                                        import = validMarkets.ContainsKey(reader.Value);
                                        // Only the attribute loop is left here; the outer read
                                        // loop goes on to the next node.
                                        break;
                                    }
                                }                            
                            }
                        }
                    }
                }
            }
            return import;
        }

        /// <summary>
        /// Reads every *.resource file in the top level of the folder named by
        /// ResourcesFolderLoader. Along the way it persists profile description sentences, and it
        /// publishes each assembly named by a credit queue once all files have been scanned.
        /// </summary>
        private void LoadResourcesAssemblys()
        {
            Console.WriteLine("Loading Resource Assemblies");
            string path = System.Configuration.ConfigurationManager.AppSettings["ResourcesFolderLoader"];
            IEnumerable<string> files = Directory.EnumerateFiles(path, "*.resource", SearchOption.TopDirectoryOnly);
            List<string> assemblys = new List<string>();
            foreach (var file in files)
            {
                // The path is rebuilt from the setting plus the bare file name, so the setting
                // must end with a directory separator.
                Resource res = Resource.Deserialize(path + new FileInfo(file).Name);
                if (res.ResourceItems != null && res.ResourceItems.Views != null)
                {
                    foreach (ViewElement view in res.ResourceItems.Views)
                    {
                        if (view.Actions != null && view.Actions.IncludeActions != null) {
                            foreach (ActionsElement iAction in view.Actions.IncludeActions)
                            {
                                if (iAction.CreditQueueBasedOnAssembly != null)
                                {
                                    foreach (var queue in iAction.CreditQueueBasedOnAssembly)
                                    {
                                         // Names are gathered across all files first, so the copy
                                         // and archive step below runs after the scan.
                                         assemblys.AddIfNew(queue.Assembly.AssemblyName);    
                                    }
                               


                                }
                            }
                        }
                    }
                    if (res.ResourceItems.ProcedureProfiles != null && res.ResourceItems.ProcedureProfiles.ProcedureProfile != null)
                    {
                        
                        Dictionary<String, String> sentences = new Dictionary<string, string>();
                        foreach (var profile in res.ResourceItems.ProcedureProfiles.ProcedureProfile)
                        {
                            if (!string.IsNullOrEmpty(profile.Name) && !string.IsNullOrEmpty(profile.Description)) {
                                // The key embeds the profile name. A profile named P gives
                                // ProcedureProfile_P_Label_Description.
                                sentences.Add(string.Format("ProcedureProfile_{0}_Label_Description", profile.Name), profile.Description);
                                EntitiesHelper.PersistSentencesEN(profile.Name, "ProcedureProfile_{0}_Label_Description", System.Globalization.CultureInfo.GetCultureInfo("EN"), sentences, BusinessTransaction.CurrentContext);

                                // Clearing after each call means every call receives only its own
                                // profile's entry, and a repeated profile name cannot make Add
                                // throw on a duplicate key.
                                sentences.Clear();
                            }
                        }
                    }
                }
            }

            foreach (var assembly in assemblys) {
                // BitConverter yields dash-separated uppercase hex bytes. Removing the dashes
                // leaves a 32-character MD5 digest of the UTF-8 assembly name, used as the target
                // file name.
                string md5 = BitConverter.ToString(MD5.Create().ComputeHash(System.Text.Encoding.UTF8.GetBytes(assembly))).Replace("-", "");
                // The DLL is expected beside the running executable. An assembly named A maps to
                // BaseDirectory + "A.dll".
                string assemblyPath = AppDomain.CurrentDomain.BaseDirectory + assembly + ".dll";
                // Overwrite is enabled so reruns replace earlier copies. The MagicBucket setting
                // is joined by plain concatenation, so it needs a trailing separator. A missing
                // DLL makes File.Copy throw and stops the remaining assemblies.
                File.Copy(assemblyPath, System.Configuration.ConfigurationManager.AppSettings["MagicBucket"] + md5, true);
                // A new archive client is created for every assembly.
                AlneDex.Archive.Client.ClientArchive archiveAgent = new AlneDex.Archive.Client.ClientArchive();
                archiveAgent.StoreAssembly(assembly);
            }
            
            Console.WriteLine("Finished Loading Resource Assemblies");
        }
        /// <summary>
        /// Resolves the buyer company and user from local properties, falling back to the system
        /// codes. It also resolves two fixed supplier company/user pairs into the fields that later
        /// loaders such as LoadTeam use.
        /// </summary>
        private void  LoadUserAndCompany()
        {
            // Registers this assembly's entity types with the deserializer before any repository
            // lookups run.
            BaseEntityDeserializer.AddAssemblyTypes(typeof(BusinessItemOutlineContainer).Assembly);
            XmlDocument localPropertyDocument = new XmlDocument();
            XmlNodeList userLogin = null;
            XmlNodeList companyCode = null;

            // Any failure here is reported as a missing file, including a file with no project
            // node. In that case SelectNodes(...)[0] is null, the following call throws, and the
            // exception is caught.
            try
            {
             localPropertyDocument.Load(LOCAL_PROPERTIES_FILE_PATH);
              userLogin = localPropertyDocument.SelectNodes("project")[0].SelectNodes("property[@name='loginname']");
              companyCode = localPropertyDocument.SelectNodes("project")[0].SelectNodes("property[@name='companycode']");

             }
            catch
            {
                Console.Out.WriteLine("local.properties not found.\n");
            }
            // These defaults stay in force unless a matching property node is found below.
            string userName = CommonSettings.SystemUserCode;
            string company = CommonSettings.SystemCompanyCode;
            if (userLogin != null && userLogin.Count > 0)
            {
                // Only the first matching property counts; its value attribute supplies the code.
                userName = userLogin[0].Attributes["value"].InnerText;
            }
            if (companyCode != null && companyCode.Count > 0)
            {
                company = companyCode[0].Attributes["value"].InnerText;
            }
            Console.Out.WriteLine("Company Code: " + company);
            Console.Out.WriteLine("User Code: " + userName);
                compRefBuyer = CompanyRefGenerated.Repository.GetCompanyRefByCode(company);
                userRefBuyer = UserRefGenerated.Repository.GetUserRefByCode(userName);
                // The supplier references are looked up by fixed codes, independent of local
                // properties.
                compRefSupplier = AlneDex.Entities.Marketplace.References.CompanyRefGenerated.Repository.GetCompanyRefByCode("200000032");
                userRefSupplier = AlneDex.Entities.Marketplace.References.UserRefGenerated.Repository.GetUserRefByCode("1000181");
                compRefSupplierVC = AlneDex.Entities.Marketplace.References.CompanyRefGenerated.Repository.GetCompanyRefByCode("200020031");
                userRefSupplierVC = AlneDex.Entities.Marketplace.References.UserRefGenerated.Repository.GetUserRefByCode("1030081");
                AlneDex.Entities.Marketplace.References.UserRef systemUser = AlneDex.Entities.Marketplace.References.UserRefGenerated.Repository.GetUserRefByCode(CommonSettings.SystemUserCode);
            
        }
        /// <summary>
        /// Creates four document references that share the same alternate ID and financial account
        /// and differ only in DocumentID. LoadPaymentStatus later fetches them back by position.
        /// </summary>
        private void LoadDocumentReferences()
        {
            DocumentReference cindo = new DocumentReference
            {
                DocumentID = "CR32",
                AlternateDocumentID = "500241131",
                FinancialAccount = "477188C2-2F0C-4472-8A3F-8078BC4168C8"
                

            };
            DocumentReference cort = new DocumentReference
            {
                DocumentID = "CR-DOC02",
                AlternateDocumentID = "500241131",
                FinancialAccount = "477188C2-2F0C-4472-8A3F-8078BC4168C8"

            };
            DocumentReference fcg22 = new DocumentReference
            {
                DocumentID = "FC-GUA 22",
                AlternateDocumentID = "500241131",
                FinancialAccount = "477188C2-2F0C-4472-8A3F-8078BC4168C8"

            };
            DocumentReference fcg34 = new DocumentReference
            {
                DocumentID = "FC-GUA 34",
                AlternateDocumentID = "500241131",
                FinancialAccount = "477188C2-2F0C-4472-8A3F-8078BC4168C8"

            };
            cindo.Persist();
            cort.Persist();
            fcg22.Persist();
            fcg34.Persist();
        }

        /// <summary>
        /// Creates two statuses with the same code that differ only in effective time;
        /// LoadPaymentStatus reads them back by position.
        /// </summary>
        private void LoadStatus()
        {
            Status approvedStatus1 = new Status
            {
                Code = "Approved",
                Description = "",
                EffectiveDateTime = new DateTime(2009, 9, 3, 09, 14, 24)
            };
            Status approvedStatus2 = new Status
            {
                Code = "Approved",
                Description = "",
                EffectiveDateTime = new DateTime(2009, 9, 16, 19, 44, 55)
            };
            approvedStatus1.Persist();
            approvedStatus2.Persist();
        }

        private void LoadPaymentStatus()
        {
            // Both lists are used by index, so they must hold at least four references and two
            // statuses. The positions follow whatever order GetAll returns.
            CustomList<DocumentReference> documentReferences = DocumentReference.Repository.GetAll();
            CustomList<Status> status = Status.Repository.GetAll();
            PaymentStatus paymentStatus1 = new PaymentStatus
            {
                DocumentID = "108",
                DocumentDateTime = new DateTime(2009, 9, 3, 9, 12, 13),
				DocumentReferences={documentReferences[0]},
                Status = status[0]
            };
            PaymentStatus paymentStatus2 = new PaymentStatus
            {
                DocumentID = "79",
                DocumentDateTime = new DateTime(2009, 1, 22, 12, 27, 44),
				DocumentReferences={documentReferences[1],documentReferences[2],documentReferences[3]},
                Status = status[1]
            };

            paymentStatus1.Persist();
            paymentStatus2.Persist();
        }

        /// <summary>
        /// Builds and persists the global default team and keeps it in the defaultTeam field. It
        /// reads userRefBuyer and compRefBuyer, so LoadUserAndCompany must have run first.
        /// </summary>
        private void LoadTeam()
        {
            defaultTeam = new UsersGroup();
            defaultTeam.Name = "DefaultUserTeam";
            defaultTeam.Description = "Default User Team";
            defaultTeam.IsGlobal = true;
            // The role list and the member list are created explicitly before Add is called on
            // them.
            defaultTeam.Roles = new EntityList<UsersGroupRole>();
            defaultTeam.Roles.Add(new UsersGroupRole()
            {
                Name = "User",
                Members = new EntityList<UsersGroupMember>()
            });
            // The buyer user becomes the only member of the single User role, keyed by the user's
            // code and labelled with the display name.
            defaultTeam.Roles[0].Members.Add(new UsersGroupMember() { Key = userRefBuyer.Code, KeyType = "0", Label = userRefBuyer.DisplayName });
            // The team is owned by the buyer company resolved from local properties or the system
            // default.
            defaultTeam.OwnerCompany = compRefBuyer.Code;
            defaultTeam.ActivationState = Fenlalio.CommonLibrary.Entities.Common.BaseStateEnum.Active;
            defaultTeam.Persist();

            Console.Out.WriteLine("Default User Team created.\n");
        }
    }
}
