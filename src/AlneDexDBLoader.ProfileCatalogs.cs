/*
 * Loads catalog configuration files, whose locations come from application settings, into the
 * archive and the database. The documents catalog file and then the procedure type validation file
 * are each stored as a public Document and passed to a revision business transaction that throws
 * when it reports an error message. Every XML file in the profiles folder is then either only
 * validated, when ShouldImportProcedureProfileCatalog returns false for it given the active market
 * codes, or archived, deserialized and revisioned, with its translation sentences gathered per
 * profile name. Finally the imported catalogs are saved together, sorted by name and version, and
 * the sentences are persisted in each profile's default language and in EN.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using AlneDex.BLTemplate.Entities.ProcedureProfile.BusinessTransactions;
using AlneDex.Entities.Marketplace.Helpers;
using AlneDex.Entities.Marketplace.ProcedureProfile;
using AlneDex.ProcurementProcedureProfile.MetaModel;
using AlneDex.Services.Community.Contracts.Administration;
using Fenlalio.CommonLibrary.BusinessTransactions;
using Fenlalio.CommonLibrary.Collections;
using Fenlalio.CommonLibrary.Common;
using Fenlalio.CommonLibrary.DBLoaderBase;
using Fenlalio.CommonLibrary.Entities;
using Fenlalio.CommonLibrary.Entities.Documents;
using File = Fenlalio.CommonLibrary.Entities.Documents.File;
using Document = Fenlalio.CommonLibrary.Entities.Documents.Document;

namespace AlneDex.DataBase.Loader
{

    /// <summary>
    ///  Standard loader for Procedure Profiles and Procedure Documents Catalog.
    /// </summary>
	public partial class AlneDexDBLoader : AlneDexDBLoaderBase
	{
		/// <summary>
		/// Loads the new profile catalogs with the new state machine
		/// </summary>
		/// <returns></returns>
		private CustomList<string> LoadProfileCatalogs()
		{
			string path = ConfigurationManager.AppSettings[DOCUMENTS_CONFIGURATION_APP_SETTINGS_KEY_NAME];
			string documentNameFile = Path.GetFileName(path);
			string documentFileId;
			long documentFileSize;


			//#######  PROCEDURE DOCUMENTS CATALOG IMPORT    #####
			ProcedureDocumentsCatalog procedureDocumentsCatalog = ProcedureDocumentsCatalog.Repository.GetProcedureDocumentsCatalogByVersion(1);
			// A documents catalog is looked up by version 1 only; when none is stored a fresh
			// entity is used, and its IsNew value becomes the NewVersion flag of the revision
			// transaction below.
			if (procedureDocumentsCatalog == null) procedureDocumentsCatalog = new ProcedureDocumentsCatalog();
			// The archive call fills the file id used by both the File and the Document below; the
			// size out value is required by the signature.
			StorePublicFileInArchive(documentNameFile, path, out documentFileId, out documentFileSize);

			var procedureDocumentsCatalogDocument = new Document
																{
																	File =
																		new File
																			{
																				Description = documentNameFile,
																				FileId = documentFileId,
																				Hash = "-",
																				Name = documentNameFile,
																                State = FileStateEnum.READY,
                                                                                Storage = "Public",

															},
																	Description = documentNameFile,
																	KeyLocation = "Public",
																	Name = documentNameFile,
																	FileId = documentFileId,
                                                                    Type = "Public",
                                                                    State = DocumentStateEnum.READY,
                                                                    
																};
			// The catalog is linked to this document by its Id, which is read after Persist has
			// run.
			procedureDocumentsCatalogDocument.Persist();

			procedureDocumentsCatalog.ConfigurationFileId = procedureDocumentsCatalogDocument.Id;
            

            using (var revisionBusinessTransaction = new CreateProcedureDocumentsCatalogRevisionBusinessTransaction(this))
            {
                revisionBusinessTransaction.Input = new CreateProcedureDocumentsCatalogRevisionBusinessTransactionInput();
                revisionBusinessTransaction.Input.NewVersion = procedureDocumentsCatalog.IsNew;
                revisionBusinessTransaction.Input.ProcedureDocumentsCatalog = procedureDocumentsCatalog;
                revisionBusinessTransaction.Execute();
                // The transaction reports failure as message text rather than by throwing, so a
                // non-empty message is turned into an exception here, which stops the whole load
                // before the validation and profile catalogs are touched.
                if (!String.IsNullOrEmpty(revisionBusinessTransaction.Output.ErrorMessage))
                {
                    throw new Exception(revisionBusinessTransaction.Output.ErrorMessage);
                }

            }


            Console.Out.WriteLine("1 Procedure Documents Catalog Loaded.\n");
            //#######  END PROCEDURE DOCUMENTS CATALOG IMPORT    #####

            //#######  PROCEDURE TYPE VALIDATION CATALOG IMPORT  #####

            var procedureTypeValidationsPath = ConfigurationManager.AppSettings[PROCEDURE_TYPE_VALIDATIONS_APP_SETTINGS_KEY_NAME];
				string procedureTypeValidationsNameFile = Path.GetFileName(procedureTypeValidationsPath);
				string procedureTypeValidationsDocumentFileId;
				long procedureTypeValidationsDocumenteFileSize;
				// Unlike the documents catalog, the validation catalog is looked up by the
				// configured file name, and a fresh entity is used when none matches.
				ProcedureTypeValidationCatalog procedureTypeValidationCatalog = ProcedureTypeValidationCatalog.Repository.GetCurrentProcedureTypeValidationCatalog(procedureTypeValidationsNameFile);
				if (procedureTypeValidationCatalog == null) procedureTypeValidationCatalog = new ProcedureTypeValidationCatalog();
				StorePublicFileInArchive(procedureTypeValidationsNameFile, procedureTypeValidationsPath, out procedureTypeValidationsDocumentFileId, out procedureTypeValidationsDocumenteFileSize);

				var procedureTypeValidationCatalogDocument = new Document
																				 {
																					 File =
																						 new File
																							 {
																								 Description =
																									 procedureTypeValidationsNameFile,
																								 FileId =
																									 procedureTypeValidationsDocumentFileId,
																								 Hash = "-",
																								 Name =
																									 procedureTypeValidationsNameFile,
																                                 State = FileStateEnum.READY,
                                                                                                 Storage = "Public",
                                                                                                 

				                                                                 },
				                                                 Description = procedureTypeValidationsNameFile,
				                                                 KeyLocation = "Public",
				                                                 Name = procedureTypeValidationsNameFile,
				                                                 FileId = procedureTypeValidationsDocumentFileId,
                                                                 Type = "Public",
										                        State = DocumentStateEnum.READY
			                                                 };
				procedureTypeValidationCatalogDocument.Persist();

				procedureTypeValidationCatalog.ConfigurationFileId = procedureTypeValidationCatalogDocument.Id;

            using (var revisionBusinessTransaction = new CreateProcedureTypeValidationCatalogRevisionBusinessTransaction(this))
            {
                revisionBusinessTransaction.Input = new CreateProcedureTypeValidationCatalogRevisionBusinessTransactionInput();
                revisionBusinessTransaction.Input.NewVersion = procedureTypeValidationCatalog.IsNew;
                revisionBusinessTransaction.Input.ProcedureTypeValidationCatalog = procedureTypeValidationCatalog;
                // This transaction is given the READY state explicitly; the documents catalog
                // transaction above receives no state.
                revisionBusinessTransaction.Input.State = ProcedureProfileCatalogStateEnum.READY;
                revisionBusinessTransaction.Execute();
                if (!String.IsNullOrEmpty(revisionBusinessTransaction.Output.ErrorMessage))
                {
                    throw new Exception(revisionBusinessTransaction.Output.ErrorMessage);
                }
            }

            Console.Out.WriteLine("1 Procedure Type Validation Catalog Loaded with success.\n");
            //#######  END PROCEDURE TYPE VALIDATION CATALOG IMPORT  #####

            //#######  PROCEDURE PROFILE CATALOGS IMPORT  #####

            Dictionary<String, bool> procedureProfiles = new Dictionary<string, bool>() { };
            // The active market codes become the keys of a dictionary that is passed to
            // ShouldImportProcedureProfileCatalog for each file; the client is disposed at the end
            // of the block.
            using (AdministrationServiceClient client = new AdministrationServiceClient())
            {
                MarketGetActiveMarketsRequestMessage request = new MarketGetActiveMarketsRequestMessage(this);
                MarketGetActiveMarketsResponseMessage response = client.MarketGetActiveMarkets(request);
                // Dictionary.Add throws ArgumentException if two active markets share a code,
                // which ends the load here.
                for (int i = 0; i < response.QueryResult.Items.Count; i++)
                    procedureProfiles.Add(response.QueryResult.Items[i].MarketCode, true);
            }

            // These codes are the file names without extension, and they are both the loop input
            // below and the method's return value, including files that are only validated.
            CustomList<String> profileCatalogsCodes = new CustomList<String>();
            var files = Directory.GetFiles(ConfigurationManager.AppSettings[PROCEDURE_PROFILE_APP_SETTINGS_KEY_NAME], "*.xml");
            foreach (var file in files)
            {
                // This keeps the file name without its directory and without its extension, so
                // "C:\p\ABC_V2.xml" gives "ABC_V2", whatever the separator.
                profileCatalogsCodes.Add(Path.GetFileNameWithoutExtension(file));
            }

//#######  END PROCEDURE PROFILE CATALOGS IMPORT  #####

            //#####   PERSIST TRANSLITERATION ########
            ConcurrentBag<ProcedureProfileCatalog> listCatalogs = new ConcurrentBag<ProcedureProfileCatalog>();
            // Keyed by the Name read from the deserialized profile, not by the file code, so
            // several version files of one profile merge into one entry.
            Dictionary<String, Dictionary<string, string>> TranslationToPersist = new Dictionary<string, Dictionary<string, string>>();
            // Holds the default language of the first successfully imported file for each profile
            // name.
            ConcurrentDictionary<String, string> defaultLanguageToProfile = new ConcurrentDictionary<string, string>();
            //##### END PERSIST TRANSLITERATION ########

            var defaultColor = Console.ForegroundColor;
            // Each file runs inside its own BusinessTransaction; an exception in any file is
            // rethrown after Fault, so later files are not processed and nothing below this loop
            // runs.
            foreach (var profileCatalogCode in profileCatalogsCodes)
            {
                const string transactionType = "LoaderProcedureProfile";
                // The application, session and process info are created fresh for each file, with
                // the current UTC time and the configured system user and company.
                ApplicationInfo applicationInfo = new ApplicationInfo { ClientApplicationName = CommonSettings.ApplicationName, ClientApplicationDateTime = DateTime.UtcNow };
                SessionInfo sessionInfo = new SessionInfo { ResponsibleUser = CommonSettings.SystemUserCode, LoggedCompanyCode = CommonSettings.SystemCompanyCode };
                ProcessInfo processInfo = new ProcessInfo();

                using (var currentBusinessTransaction = new BusinessTransaction(transactionType, applicationInfo, sessionInfo, processInfo) { Console = Console.Out })
                {

                    try
                    {
                        var fileName = profileCatalogCode + ".xml";
                        var completeFileName = Path.Combine(ConfigurationManager.AppSettings[PROCEDURE_PROFILE_APP_SETTINGS_KEY_NAME], fileName);

                        var procedureProfileCatalog = new ProcedureProfileCatalog();
                        //Download File to Archive and Associate on  procedureProfileCatalog.ConfigurationFileId
                        if (ShouldImportProcedureProfileCatalog(completeFileName, procedureProfiles) == false)
                        {
                            // The code is printed in yellow and the colour is restored straight
                            // after, so only the code stands out.
                            Console.Out.Write("PPC ");
                            Console.ForegroundColor = ConsoleColor.Yellow;
                            Console.Out.Write(profileCatalogCode);
                            Console.ForegroundColor = defaultColor;
                            Console.Out.Write(" will not be imported, only VALIDATED. Validating... ");
                            // In the validate-only path the file is deserialized from disk and
                            // checked, and nothing is stored or saved.
                            using (var reader = System.IO.File.OpenRead(completeFileName))
                            {
                                var procedureProfile = ProcurementProcedureProfileConfiguration.Deserialize(reader);
                                var errors = procedureProfile.Validate();
                                var errorsStr = errors.ToString();
                                // Validate's result is judged only by its string form: empty text
                                // means the profile has no errors.
                                if (String.IsNullOrEmpty(errorsStr)) 
                                {
                                    Console.ForegroundColor = ConsoleColor.Green;
                                    Console.WriteLine("OK");
                                }
                                else
                                {
                                    Console.ForegroundColor = ConsoleColor.Red;
                                    Console.Write("NOT OK\nErrors: ");
                                    Console.ForegroundColor = defaultColor;
                                    Console.WriteLine(errorsStr);
                                }
                                Console.ForegroundColor = defaultColor;
                                // The continue leaves both using blocks, disposing the reader and
                                // the transaction, and goes to the next file.
                                continue;
                            }
                        }
                        Console.Out.Write($"Loading {profileCatalogCode} ..\n");

                        int? procedureProfileVersion = null;
                        var procedureProfileName = profileCatalogCode;
                        // A "_V" suffix carries the version, e.g. "ABC_V2": LastIndexOf gives 3,
                        // the substring starts at 5 with length 6 - 3 - 2 = 1, giving version 2
                        // and name "ABC". A "_V" at index 0 is not treated as a suffix, and a
                        // suffix that is not an integer makes Int32.Parse throw a FormatException,
                        // which the catch below rethrows.
                        if (profileCatalogCode.LastIndexOf("_V") > 0)
                        {
                            int indexOfVersion = profileCatalogCode.LastIndexOf("_V");
                            var procedureProfileVer = profileCatalogCode.Substring(indexOfVersion + 2, profileCatalogCode.Length - indexOfVersion - 2);
                            procedureProfileVersion = Int32.Parse(procedureProfileVer);
                        
                            Console.Out.WriteLine($"{profileCatalogCode} version : {procedureProfileVersion}\n");
                            procedureProfileName = profileCatalogCode.Substring(0, indexOfVersion);
                        }

                        // The version is null for files without a suffix; FirstOrDefault gives
                        // null when no stored catalog matches, and a new catalog then replaces it
                        // further down.
                        procedureProfileCatalog = ProcedureProfileCatalog.Repository.GetProcedureProfileCatalogByName(procedureProfileName, procedureProfileVersion).FirstOrDefault();

						string procedureProfileFileId;
						long procedureProfileFileSize;
			            byte[] fileContent = null;

						// This overload also returns the file bytes, which serve both the
						// deserialization below and the revision transaction, so the same content
						// is parsed and stored.
						StorePublicFileInArchive(fileName, completeFileName, out procedureProfileFileId, out procedureProfileFileSize, out fileContent);
						//End Download


						//Obter Default idioma da profile para as frases de tradução
						MemoryStream stream = new MemoryStream(fileContent);
			            ProcedureProfile profile;
                        using (stream)
                        {
                            // The using disposes the MemoryStream once the profile has been read.
                            profile = ProcurementProcedureProfileConfiguration.Deserialize(stream);
                        }

                        var document = new Document
                        {
                            File = new File
                            {
                                Description = fileName,
                                FileId = procedureProfileFileId,
                                Hash = "-",
                                Name = fileName,
                                State = FileStateEnum.READY,
                                Storage = "Public"
                            },
                            Description = fileName,
                            KeyLocation = "Public",
                            Name = fileName,
                            Type = "Public",
                            FileId = procedureProfileFileId,
                            State = DocumentStateEnum.READY
                        };

                        // As for the other catalogs, the document must be persisted before its Id
                        // is copied onto the catalog.
                        document.Persist();


                        if (procedureProfileCatalog == null)
                        {
                            procedureProfileCatalog = new ProcedureProfileCatalog();
                        }
                        
						procedureProfileCatalog.ConfigurationFileId = document.Id;

                        procedureProfileCatalog.UniqueName = procedureProfileName;
                        procedureProfileCatalog.Name = procedureProfileName;
                        procedureProfileCatalog.DocumentsCatalogVersion = procedureDocumentsCatalog.CatalogVersion;
                        // Without a version suffix the catalog keeps its current CatalogVersion,
                        // either the stored one or the default of a new entity.
                        procedureProfileCatalog.CatalogVersion = procedureProfileVersion.HasValue ? (int)procedureProfileVersion : procedureProfileCatalog.CatalogVersion;
                        // A null profile falls back to showing the catalog in public search.
                        procedureProfileCatalog.DisplayInPublicSearch = profile != null ? profile.DisplayInPublicSearch : true;

                        // Create receives the catalog by ref and may hand back another instance,
                        // which is why the version and the later list entry use the variable after
                        // this call.
                        var error = CreateProcedureProfileCatalogRevisionBusinessTransaction.Create(ref procedureProfileCatalog, fileContent, procedureProfileCatalog.IsNew, procedureDocumentsCatalog, false );
                        {
                            // The version from the file name is applied again after Create, so the
                            // returned instance carries the suffix number used to sort catalogs
                            // below.
                            if (procedureProfileVersion.HasValue)
                                procedureProfileCatalog.CatalogVersion = procedureProfileVersion.Value;

                            if (String.IsNullOrEmpty(error))
                            {
                                // The sentences are extracted for the culture given by the
                                // profile's default language value.
                                var translatorSentences = CreateProcedureProfileCatalogRevisionBusinessTransaction.ExtractTranslatorSentences(profile, CultureInfo.GetCultureInfo(profile.DefaultLanguageStringValue()), procedureProfileCatalog, procedureDocumentsCatalog);
                                // AddIfNew keeps the first default language seen for a profile
                                // name, so a later version file with another default language does
                                // not change it.
                                defaultLanguageToProfile.AddIfNew(new KeyValuePair<string, string>(profile.Name, profile.DefaultLanguage.ToString()));
                                if (TranslationToPersist.ContainsKey(profile.Name) == false)
                                {
                                    TranslationToPersist.Add(profile.Name, translatorSentences);
                                }
                                else
                                {

                                    // When the name already has sentences, the two sets are merged
                                    // and the newer file wins on duplicate keys: existing
                                    // {"t":"A"} and new {"t":"B"} union to both pairs, GroupBy on
                                    // "t" takes Last, giving "B". Identical pairs are collapsed by
                                    // Union.
                                    TranslationToPersist[profile.Name] =
                                                    TranslationToPersist[profile.Name].Union(translatorSentences)
                                                            .GroupBy(d => d.Key).ToDictionary(d => d.Key, d => d.Last().Value);
                                }
                                // Only catalogs whose revision succeeded are queued for the final
                                // save.
                                listCatalogs.Add(procedureProfileCatalog);
                            }
                            else
                            {
                                // The error text is raised as an exception so the catch below
                                // records it on the transaction.
                                throw new Exception(error);
                            }

                        }

                        Console.Out.WriteLine(". DONE.\n");
                    }
                    catch (Exception ex)
                    {
                        Console.Out.WriteLine("Error: {0}", ex.Message);
                        // Fault records the exception on the current file's transaction before the
                        // bare throw rethrows it with its original stack.
                        currentBusinessTransaction.Fault(ex, "Erro ao Importar Procedure Profile.");
                        throw;
                    }
                }
            }

            //Faz a atualização incremental do valor do Default state na Load
            EntityList<ProcedureProfileCatalog> ProceduresCatalogList = new EntityList<ProcedureProfileCatalog>();
            // Sorting by name and then version makes same-named catalogs adjacent in ascending
            // version, so each one marks its predecessor DEPRECATED and only the highest version
            // of each name stays READY. For example ABC v1, ABC v2, XYZ v1 ends with ABC v1
            // DEPRECATED and ABC v2 and XYZ v1 READY.
            foreach (var ppc in listCatalogs.OrderBy(profile => profile.UniqueName).ThenBy(profile => profile.CatalogVersion))
            {
                if (ProceduresCatalogList.Count > 0 && ProceduresCatalogList.Last().UniqueName == ppc.UniqueName)
                {
                    ProceduresCatalogList.Last().State = ProcedureProfileCatalogStateEnum.DEPRECATED;
                }
                ppc.State = ProcedureProfileCatalogStateEnum.READY;
                ProceduresCatalogList.Add(ppc);
            }
            // All the catalogs are saved in one repository call, after every file has succeeded.
            ProcedureProfileCatalog.Repository.Save(ProceduresCatalogList);

            foreach(var profile in TranslationToPersist)
            {
                // Profiles with no sentences are skipped, so neither persist call runs for them.
                if (profile.Value.Keys.Count > 0)
                {
                    Console.Out.WriteLine($"Persist Sentences of {profile.Key}.\n");
                    // The stored default language is turned into a culture name by replacing
                    // underscores with hyphens, e.g. "xx_YY" becomes "xx-YY".
                    EntitiesHelper.PersistSentences(profile.Key, "ProcedureProfile",
                        CultureInfo.GetCultureInfo(defaultLanguageToProfile[profile.Key].Replace('_', '-')), profile.Value, BusinessTransaction.CurrentContext);

                    //Translate also to EN language
                    if (!defaultLanguageToProfile[profile.Key].Equals("EN"))
                    {
                        // English is written as well whenever the default language string is not
                        // exactly "EN"; the comparison is case-sensitive.
                        EntitiesHelper.PersistSentencesEN(profile.Key, "ProcedureProfile",
                            CultureInfo.GetCultureInfo("EN"), profile.Value, BusinessTransaction.CurrentContext);
                    }
                    Console.Out.WriteLine(". DONE.\n");
                }
            }

			
            // The returned codes include files that were only validated; LoadStaticData keeps them
            // in catalogNames for LoadTestData.
            return profileCatalogsCodes;
        }
    }
}
