/*
 * Builds one default buyer team and one default supplier team for each catalog name, then creates
 * them all in a single business transaction. For each name, an optional "_V" suffix is removed to
 * find the catalog. The catalog's metamodel documents are then sorted: buyer documents go to the
 * buyer team, supplier documents to the supplier team, and common documents to both. Buyer teams
 * also get one workflow hook per "OpenProcedureInbox" workflow, each bound to openWorkflow.
 * Members and owners come from the loader fields defaultTeam, userRefSupplier, compRefBuyer and
 * compRefSupplier, which must be set before LoadProcedureTeams runs.
 */
using AlneDex.Entities.Marketplace.ProcedureProfile;
using AlneDex.Entities.Marketplace.ProcedureTeams;
using AlneDex.Entities.Marketplace.ProcedureTeams.BusinessTransactions;
using AlneDex.ProcurementProcedureProfile.MetaModel;
using Fenlalio.CommonLibrary.BusinessTransactions;
using Fenlalio.CommonLibrary.Collections;
using Fenlalio.CommonLibrary.Common;
using Fenlalio.CommonLibrary.Entities;
using Fenlalio.CommonLibrary.Entities.Common;
using Fenlalio.CommonLibrary.SOA;
using System;

namespace AlneDex.DataBase.Loader
{
    public partial class AlneDexDBLoader : Fenlalio.CommonLibrary.DBLoaderBase.AlneDexDBLoaderBase
    {
        /// <summary>
        /// Nothing is written until the loop has finished. An exception for any catalog therefore
        /// skips Execute, so no teams from this call are created. An empty list still calls
        /// Execute, with an empty EntitiesToCreate.
        /// </summary>
        private void LoadProcedureTeams(CustomList<string> catalogNames)
        {
            // The request runs as the system company, with userRefBuyer as the user. The session,
            // application and process infos below are all built from this one request.
            RequestMessageInfo requestInfo = new RequestMessageInfo()
            {
                ApplicationName = CommonSettings.ApplicationName,
                CompanyCode = CommonSettings.SystemCompanyCode,
                UserCode = userRefBuyer.Code
            };
            SessionInfo sessionInfo = new SessionInfo(requestInfo)
            {
                LoggedCompanyCode = requestInfo.CompanyCode,
                ResponsibleUser = requestInfo.UserCode
            };
            ApplicationInfo appInfo = new ApplicationInfo(requestInfo);
            ProcessInfo processInfo = new ProcessInfo(requestInfo);

            // The using block disposes the transaction after Execute returns or throws.
            using (CUDProcedureTeamBusinessTransaction cudProcedureTeamBusinessTransaction = new CUDProcedureTeamBusinessTransaction(appInfo, sessionInfo, processInfo))
            {

                cudProcedureTeamBusinessTransaction.Input = new CUDProcedureTeamBusinessTransactionInput();
                // This one list collects the teams for every catalog.
                cudProcedureTeamBusinessTransaction.Input.EntitiesToCreate = new CustomList<ProcedureTeam>();

                foreach (string catalogName in catalogNames)
                {
                    Console.Out.Write($"Loading Teams: {catalogName} ..");

                    ProcedureTeam buyerProcedureTeam = new ProcedureTeam();

                    ProcedureTeam supplierProcedureTeam = new ProcedureTeam();

                    buyerProcedureTeam.BelongsTo = ProcedureOriginSideEnum.Buyer;
                    buyerProcedureTeam.Name = "BuyerTeam1";
                    // Chained assignments give both teams the same Default, ProcedureUniqueName,
                    // ProcedureVersion and ActivationState values.
                    buyerProcedureTeam.Default = supplierProcedureTeam.Default = true;
                    buyerProcedureTeam.Description = "Default Buyer Team";
                    buyerProcedureTeam.OwnerCompany = compRefBuyer.Code;
                    buyerProcedureTeam.ProcedureUniqueName = supplierProcedureTeam.ProcedureUniqueName = catalogName;
                    buyerProcedureTeam.ProcedureVersion = supplierProcedureTeam.ProcedureVersion = 1;
                    buyerProcedureTeam.ActivationState = supplierProcedureTeam.ActivationState = BaseStateEnum.Active;

                    buyerProcedureTeam.ProcedureDocuments = new EntityList<ProcedureTeamDocument>();
                    buyerProcedureTeam.UsersGroupsIds = new Fenlalio.CommonLibrary.Entities.AggregationList();
                    // Only the buyer team gets a users group (defaultTeam); the supplier team gets
                    // none here.
                    buyerProcedureTeam.UsersGroups.Add(defaultTeam);

                    supplierProcedureTeam.BelongsTo = ProcedureOriginSideEnum.Supplier;
                    supplierProcedureTeam.Name = "SupplierTeam1";
                    supplierProcedureTeam.Description = "Default Supplier Team";
                    supplierProcedureTeam.OwnerCompany = compRefSupplier.Code;
                    supplierProcedureTeam.ProcedureDocuments = new EntityList<ProcedureTeamDocument>();

                    int? catalogVersion = null;
                    string newCatalogName = catalogName;
                    // Example: "Tender_V3" has "_V" at index 6, so the version text is "3",
                    // catalogVersion is 3 and the lookup name is "Tender". A name that starts with
                    // "_V" (index 0) is kept whole. The text after the first "_V" must parse as an
                    // int, or int.Parse throws, for example on "Cat_Vx".
                    if (catalogName.IndexOf("_V") > 0)
                    {
                        int indexOfVersion = catalogName.IndexOf("_V");
                        string version = catalogName.Substring(indexOfVersion + 2, catalogName.Length - indexOfVersion - 2);
                        catalogVersion = int.Parse(version);
                        // catalogVersion is only printed here and is not stored on either team.
                        Console.Out.Write($"{catalogName} version : {catalogVersion}\n");
                        newCatalogName = catalogName.Substring(0, indexOfVersion);
                    }

                    // Takes the first match only, and throws if no catalog has this name. The
                    // lookup uses the name without its version suffix, while the teams keep the
                    // full name catalogName and ProcedureVersion stays 1.
                    ProcedureProfileCatalog catalog = ProcedureProfileCatalog.Repository.GetProcedureProfileCatalogByName(newCatalogName)[0];

                    foreach (AlneDex.ProcurementProcedureProfile.MetaModel.Document document in catalog.MetaModel.Documents)
                    {
                        // Each metamodel document gets two copies, one per side, so a common
                        // document appears as a separate object in each team.
                        ProcedureTeamDocument procedureTeamDocument = new ProcedureTeamDocument();
                        procedureTeamDocument.DocumentName = document.UniqueName;
                        procedureTeamDocument.DocumentLabel = document.Label;
                        procedureTeamDocument.ProcedureMembers = new EntityList<ProcedureTeamMember>();

                        ProcedureTeamDocument procedureTeamDocument2 = new ProcedureTeamDocument();
                        procedureTeamDocument2.DocumentName = document.UniqueName;
                        procedureTeamDocument2.DocumentLabel = document.Label;
                        procedureTeamDocument2.ProcedureMembers = new EntityList<ProcedureTeamMember>();

                        // Both members are created for every document but are used only by the
                        // branch that matches. A document whose BelongsTo is neither Buyer,
                        // Supplier nor Common is added to neither team.
                        ProcedureTeamMember buyerProcedureTeamMember = new ProcedureTeamMember();
                        ProcedureTeamMember supplierProcedureTeamMember = new ProcedureTeamMember();

                        if (document.BelongsTo.CompareTo(DocBelongsTo.Buyer) == 0)
                        {
                            // The buyer member is keyed by defaultTeam's UniqueIdentifier with
                            // KeyType "3". The supplier member below is keyed by the supplier
                            // user's Code with KeyType "0". Both get PermissionLevel 0x1F.
                            buyerProcedureTeamMember.Key = defaultTeam.UniqueIdentifier;
                            buyerProcedureTeamMember.KeyType = "3";
                            buyerProcedureTeamMember.Label = defaultTeam.Name;
                            buyerProcedureTeamMember.PermissionLevel = 0x1F;
                            procedureTeamDocument.ProcedureMembers.Add(buyerProcedureTeamMember);
                            procedureTeamDocument.BelongsTo = ProcedureOriginSideEnum.Buyer;
                            buyerProcedureTeam.ProcedureDocuments.Add(procedureTeamDocument);
                        }
                        else if (document.BelongsTo.CompareTo(DocBelongsTo.Supplier) == 0)
                        {
                            supplierProcedureTeamMember.Key = userRefSupplier.Code;
                            supplierProcedureTeamMember.KeyType = "0";
                            supplierProcedureTeamMember.Label = userRefSupplier.DisplayName;
                            supplierProcedureTeamMember.PermissionLevel = 0x1F;
                            procedureTeamDocument2.ProcedureMembers.Add(supplierProcedureTeamMember);
                            procedureTeamDocument2.BelongsTo = ProcedureOriginSideEnum.Supplier;
                            supplierProcedureTeam.ProcedureDocuments.Add(procedureTeamDocument2);
                        }
                        else if (document.BelongsTo.CompareTo(DocBelongsTo.Common) == 0)
                        {
                            // This branch repeats the buyer and supplier steps together, so both
                            // teams receive the common document with their own member.
                            buyerProcedureTeamMember.Key = defaultTeam.UniqueIdentifier;
                            buyerProcedureTeamMember.KeyType = "3";
                            buyerProcedureTeamMember.Label = defaultTeam.Name;
                            buyerProcedureTeamMember.PermissionLevel = 0x1F;
                            procedureTeamDocument.ProcedureMembers.Add(buyerProcedureTeamMember);
                            procedureTeamDocument.BelongsTo = ProcedureOriginSideEnum.Buyer;
                            buyerProcedureTeam.ProcedureDocuments.Add(procedureTeamDocument);

                            supplierProcedureTeamMember.Key = userRefSupplier.Code;
                            supplierProcedureTeamMember.KeyType = "0";
                            supplierProcedureTeamMember.Label = userRefSupplier.DisplayName;
                            supplierProcedureTeamMember.PermissionLevel = 0x1F;
                            procedureTeamDocument2.ProcedureMembers.Add(supplierProcedureTeamMember);
                            procedureTeamDocument2.BelongsTo = ProcedureOriginSideEnum.Supplier;
                            supplierProcedureTeam.ProcedureDocuments.Add(procedureTeamDocument2);
                        }
                    }


                    // Only the buyer team gets a hook list; ApprovalWorkflowHooks is not set on
                    // the supplier team here.
                    buyerProcedureTeam.ApprovalWorkflowHooks = new EntityList<AlneDex.Entities.Marketplace.Workflow.ProcedureWorkflowHook>();
                    foreach (AlneDex.ProcurementProcedureProfile.MetaModel.ApprovalWorkflow workflow in catalog.MetaModel.Workflows)
                    {
                        // This is a prefix match on UniqueName, and every match is bound to the
                        // same openWorkflow. AllowFreeSkeleton falls back to false when the
                        // workflow has no SkeletonList, and each hook starts with an empty
                        // skeleton list.
                        if (workflow.UniqueName.StartsWith("OpenProcedureInbox"))
                        {
                            buyerProcedureTeam.ApprovalWorkflowHooks.Add(new AlneDex.Entities.Marketplace.Workflow.ProcedureWorkflowHook()
                            {
                                AllowFreeSkeleton = workflow.SkeletonList != null ? workflow.SkeletonList.AllowFreeSkeleton : false,
                                ProcedureHookName = workflow.UniqueName,
                                ProcedureHookLabel = workflow.Label,
                                ProcedureHookType = workflow.HookType.ToString(),
                                Workflow = openWorkflow,
                                SkeletonList = new EntityList<AlneDex.Entities.Marketplace.Workflow.ProcedureWorkflowHookSkeleton>()
                            });
                        }
                    }

                    // For each catalog, the buyer team is added before the supplier team.
                    cudProcedureTeamBusinessTransaction.Input.EntitiesToCreate.Add(buyerProcedureTeam);
                    cudProcedureTeamBusinessTransaction.Input.EntitiesToCreate.Add(supplierProcedureTeam);
                }

                // A single Execute creates the teams for all catalogs at once.
                cudProcedureTeamBusinessTransaction.Execute();
            }

            // This message is printed after the using block, so it appears only if Execute did not
            // throw.
            Console.Out.WriteLine("Procedure Teams created.\n");
        }
    }
}
