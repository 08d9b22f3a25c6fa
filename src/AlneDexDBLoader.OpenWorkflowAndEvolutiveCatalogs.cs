/*
 * Seeds the buyer's approval setup and copies catalogs to the community database. LoadOpenWorkflow
 * creates an "EvaluationTeam" user group with three roles and persists it. It then builds a
 * two-stage "ProposalOpenning" approval workflow whose three task templates are owned by those
 * roles, stores it in the openWorkflow field and persists it. LoadPPCatalogsEvolutives reads the
 * community's catalogs through the tendering service. It then sends one batch holding every
 * active, publicly searchable local procedure profile catalog whose name is not yet there.
 * LoadXmlDocumentNodes is a helper that opens a named XML file under the executable's XmlFiles
 * folder.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Xml;
using AlneDex.Entities.Community.Tendering;
using AlneDex.Entities.Marketplace.Administration;
using AlneDex.Entities.Marketplace.ProcedureProfile;
using AlneDex.Entities.Marketplace.ProcedureTeams;
using AlneDex.Entities.Marketplace.References;
using AlneDex.Entities.Marketplace.Workflow;
using AlneDex.Services.Community.Contracts.Tendering;
using AlneDex.Services.Community.Implementation.Tendering;
using Fenlalio.CommonLibrary.Collections;
using Fenlalio.CommonLibrary.DBLoaderBase;
using Fenlalio.CommonLibrary.Entities;
using Fenlalio.CommonLibrary.Entities.Common;
using Fenlalio.CommonLibrary.Utils;

namespace AlneDex.DataBase.Loader
{
    /// <summary>
    /// Load data in target supporting BD
    /// </summary>
    public partial class AlneDexDBLoader : AlneDexDBLoaderBase
    {
        /// <summary>
        /// Loads the open workflow.
        /// </summary>
        private void LoadOpenWorkflow()
        {
            #region EvaluationTeam

            #region Users Groups

            // Role order matters: index 0 is Presidente, 1 is Vogal 1 and 2 is Vogal 2. The task
            // templates below pick their owner by these positions, so reordering the roles
            // silently changes who must approve each task.
            UsersGroup evaluationTeam = new UsersGroup
                                            {
                                                Name = "EvaluationTeam",
                                                Description = "Evaluation Team",
                                                IsGlobal = true,
                                                Roles = new EntityList<UsersGroupRole>
                                                            {
                                                                new UsersGroupRole
                                                                    {
                                                                        Name = "Presidente",
                                                                        Members = new EntityList<UsersGroupMember>()
                                                                    },
                                                                new UsersGroupRole
                                                                    {
                                                                        Name =
                                                                            "Vogal 1",
                                                                        Members = new EntityList<UsersGroupMember>()
                                                                    },
                                                                new UsersGroupRole
                                                                    {
                                                                        Name =
                                                                            "Vogal 2",
                                                                        Members = new EntityList<UsersGroupMember>()
                                                                    }
                                                            },
                                                OwnerCompany = compRefBuyer.Code,
                                                ActivationState = BaseStateEnum.Active,
                                            };

            // The group is persisted before the task templates read Roles[i].UniqueIdentifier, so
            // keep this call ahead of the workflow construction.
            evaluationTeam.Persist();

            #endregion

            #region Open Workflow

            /* OPEN WORKFLOW */
            openWorkflow = new ApprovalWorkflow
                               {
                                   ActivationState = BaseStateEnum.Active,
                                   Description = "Open Workflow",
                                   Name = "Open Workflow",
                                   OwnerCompany = compRefBuyer.Code,
                                   HookType = "ProposalOpenning",
                                   TaksGroups = new EntityList<ApprovalWorkflowTaskGroup>
                                                    {
                                                        new ApprovalWorkflowTaskGroup
                                                            {
                                                                // The first stage succeeds when its mandatory tasks
                                                                // are approved and needs two approvals. Those two
                                                                // are the Vogal 1 and Vogal 2 tasks added to this
                                                                // group below.
                                                                Order = 1,
                                                                Type =
                                                                    WorkflowGroupTypeEnum.
                                                                    ALL_MANDATORY_TASK_OF_GROUP_IS_APPROVED,
                                                                ApprovalsRequiredForSuccess = 2
                                                            }
                                                    }
                               };

            // Owned by role index 1 (Vogal 1) and needs an electronic signature. Unlike the
            // Presidente task, IsEnoughtForApproval is false here. No email notification or
            // reminder is sent for it.
            var task1GroupOfVogal1 = new ApprovalWorkflowTask
                                         {
                                             IsEnoughtForApproval = false,
                                             Order = 1,
                                             RequiredSignature = ApprovalSignatureTypeEnum.ELECTRONIC,
                                             Template = new UserTaskTemplate
                                                            {
                                                                Description = "Vogal 1 Approval",
                                                                Subject = "Vogal 1 Approval",
                                                                OwnerCode = evaluationTeam.Roles[1].UniqueIdentifier,
                                                                OwnerType = "4",
                                                                OwnerLabel = evaluationTeam.Roles[1].Name,
                                                                Priority = TaskPriorityEnum.NORMAL,
                                                                RecurrentTask = false,
                                                                SendNotificationEmail = false,
                                                                SendReminder = false,
                                                                OwnerCompanyCode = compRefBuyer.Code,
                                                            }
                                         };

            // Group 0 ends up holding two tasks with orders 1 and 2, both with
            // IsEnoughtForApproval false.
            openWorkflow.TaksGroups[0].Tasks.Add(task1GroupOfVogal1);

            // Same settings as the Vogal 1 task, but owned by role index 2 (Vogal 2) with order 2.
            var task2GroupOfVogal2 = new ApprovalWorkflowTask
                                         {
                                             IsEnoughtForApproval = false,
                                             Order = 2,
                                             RequiredSignature = ApprovalSignatureTypeEnum.ELECTRONIC,
                                             Template = new UserTaskTemplate
                                                            {
                                                                Description = "Vogal 2 Approval",
                                                                Subject = "Vogal 2 Approval",
                                                                OwnerCode = evaluationTeam.Roles[2].UniqueIdentifier,
                                                                OwnerType = "4",
                                                                OwnerLabel = evaluationTeam.Roles[2].Name,
                                                                Priority = TaskPriorityEnum.NORMAL,
                                                                RecurrentTask = false,
                                                                SendNotificationEmail = false,
                                                                SendReminder = false,
                                                                OwnerCompanyCode = compRefBuyer.Code,
                                                            }
                                         };

            openWorkflow.TaksGroups[0].Tasks.Add(task2GroupOfVogal2);


            // The second stage has order 2, so it follows the Vogal stage. It uses a different
            // rule: it completes when all of its tasks are concluded, not when a number of
            // approvals is reached.
            openWorkflow.TaksGroups.Add(
                new ApprovalWorkflowTaskGroup
                    {
                        Order = 2,
                        Type = WorkflowGroupTypeEnum.ALL_TASK_FROM_THE_GROUP_ARE_CONCLUDED
                    }
                );

            // The second group's task list is assigned explicitly here before the Presidente task
            // is added to it.
            openWorkflow.TaksGroups[1].Tasks = new EntityList<ApprovalWorkflowTask>();

            // Task order keeps counting across groups (1, 2, then 3). This is the only task
            // flagged as enough for approval, and it is owned by role index 0, the Presidente.
            var task3GroupOfPresidente = new ApprovalWorkflowTask
                                             {
                                                 IsEnoughtForApproval = true /* Enough for approval*/,
                                                 Order = 3,
                                                 RequiredSignature = ApprovalSignatureTypeEnum.ELECTRONIC,
                                                 Template = new UserTaskTemplate
                                                                {
                                                                    Description = "Presidente Approval",
                                                                    Subject = "Presidente Approval",
                                                                    OwnerCode =
                                                                        evaluationTeam.Roles[0].UniqueIdentifier,
                                                                    OwnerType = "4",
                                                                    OwnerLabel = evaluationTeam.Roles[0].Name,
                                                                    Priority = TaskPriorityEnum.NORMAL,
                                                                    RecurrentTask = false,
                                                                    SendNotificationEmail = false,
                                                                    SendReminder = false,
                                                                    OwnerCompanyCode = compRefBuyer.Code,
                                                                }
                                             };

            openWorkflow.TaksGroups[1].Tasks.Add(task3GroupOfPresidente);

            #endregion

            // Persisted only after both groups and all three tasks are attached, so the stored
            // workflow is complete in one step.
            openWorkflow.Persist();
            Console.Out.WriteLine("Open Workflow created.\n");

            #endregion
        }

        /// <summary>
        /// Loads the PP catalogs evolutives.
        /// </summary>
        private void LoadPPCatalogsEvolutives()
        {
            // The tendering service client lives for the whole method. It serves both the read of
            // existing catalogs and the final batch write, and is disposed when the using block
            // ends.
            using (TenderingServiceClient client = new TenderingServiceClient())
            {
                #region Existing Community Database PPCatalogs

                // Starts empty so that when the service returns a null QueryResult, every local
                // catalog counts as missing from the community and is queued.
                EntityList<PPCatalog> ppCatalogsFromDb = new EntityList<PPCatalog>();

                var msgGetAll = new PPCatalogGetAllRequestMessage(this);

                var respMsgGetAll = client.PPCatalogGetAll(msgGetAll);

                if (respMsgGetAll.QueryResult != null)
                    ppCatalogsFromDb = TenderingServiceAdapter.Transform(respMsgGetAll.QueryResult);

                #endregion

                #region PPCatalogs to Transfer from this Database to Community's

                // Collects only catalogs that are new to the community. Its count is printed at
                // the end and stays 0 when no marketplace configuration is found.
                EntityList<PPCatalog> entityToCreate = new EntityList<PPCatalog>();

                /* Get all Catalogs from MKT1 Db */
                var ppCatalogs = ProcedureProfileCatalogGenerated.Repository.GetAll();

                /* Get the current Marketplace Name that all BD has*/
                string marketplaceName = ConfigurationManager.AppSettings["MarketplaceName"].ToString();

                // The filter holds a single code, the MarketplaceName app setting. The lookup
                // below therefore returns the configuration for this marketplace only.
                var filter = new StringListDataRecord();
                filter.Add(marketplaceName);

                var marketplaceDB =
                    MarketplaceConfigurationGenerated.Repository.GetConfigurationsByCodes(filter);

                // Without a matching marketplace configuration nothing is queued and no write
                // request is sent to the service.
                if (marketplaceDB != null && marketplaceDB.Count > 0)
                {
                    /* For each CatalogPP Template that is Active and Public, transfer do
                     * community's DB if it doesn't exist yet*/
                    foreach (var ppCatalogTemplate in ppCatalogs.Where(o =>
                        o.State == ProcedureProfileCatalogStateEnum.ACTIVE &&
                        o.DisplayInPublicSearch == true
                    ))
                    {
                        // Matches the community Name against the local UniqueName with an ordinal,
                        // case-sensitive Equals, so "Works" and "works" count as different
                        // catalogs. The check only looks at the community list, so two local
                        // catalogs sharing a UniqueName would both be queued.
                        if (ppCatalogsFromDb.Exists(inList =>
                            inList.Name.Equals(ppCatalogTemplate.UniqueName))
                            == false)
                        {
                            try
                            {
                                // Only Name and Label are copied from the local template; its
                                // version and Id are not carried over.
                                PPCatalog ppCatalog = new PPCatalog();
                                ppCatalog.Name = ppCatalogTemplate.UniqueName;
                                ppCatalog.Label = ppCatalogTemplate.Label;

                                // Links the new catalog to the first configuration returned, which
                                // here is the one matching MarketplaceName.
                                ppCatalog.MarketplaceIds.Add(marketplaceDB[0].Id);

                                entityToCreate.Add(ppCatalog);
                            }
                            catch (Exception)
                            {
                                // Logs the failing catalog's name and version before the exception
                                // is rethrown.
                                Console.Out.WriteLine(
                                    "PPCatalog {0} (version {1}) error when copying to community!!!\n",
                                    ppCatalogTemplate.UniqueName,
                                    ppCatalogTemplate.CatalogVersion,
                                    ppCatalogTemplate.Id
                                );
                                // Rethrowing stops the whole loop. The batch write comes after the
                                // loop, so a failure here sends nothing to the community,
                                // including catalogs already queued.
                                throw;
                            }
                        }
                    }

                    // One batch write is made only when at least one catalog was queued; otherwise
                    // the service is not called again.
                    if (entityToCreate.Count > 0)
                    {
                        var msg = new CUDPPCatalogRequestMessage(this);

                        var ents = TenderingServiceAdapter.Transform(entityToCreate);

                        // The ExistingEntities of the transformed list are what the request
                        // carries, placed in its EntitiesToUpdate property.
                        msg.EntitiesToUpdate = ents.ExistingEntities;

                        client.CUDPPCatalog(msg);
                    }
                }

                #endregion

                // Reports how many catalogs were queued and sent, not a count confirmed by the
                // service's response.
                Console.Out.WriteLine(entityToCreate.Count + " PPCatalogs Loaded from DB.\n");
            }
        }

        /// <summary>
        /// Loads the xml document nodes.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <returns></returns>
        private XmlDocument LoadXmlDocumentNodes(string fileName)
        {
            // Expects fileName without extension and joins with backslashes. For example,
            // ExecutableDir "C:\App" and fileName "Steps" give "C:\App\XmlFiles\Steps.xml".
            string fullFilePath = string.Format("{0}\\XmlFiles\\{1}.xml", ExecutableDir, fileName);
            XmlDocument xDoc = new XmlDocument();
            // XmlDocument.Load throws if the file is missing or is not well-formed XML. The
            // exception is not caught here, so it reaches the caller.
            xDoc.Load(fullFilePath);
            return xDoc;
        }
    }
}
