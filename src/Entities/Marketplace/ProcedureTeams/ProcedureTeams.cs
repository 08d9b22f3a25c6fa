/*
 * Models who works on a procedure. Users groups hold roles, and roles hold members. Procedure
 * teams belong to one procedure name and version and hold per-document members, referenced group
 * ids, their own copies of groups, and approval workflow hooks. When persisted, UsersGroup gives
 * itself and its roles 32-digit hex identifiers. CUDProcedureTeamBusinessTransaction persists the
 * teams it is given.
 */
using System;
using AlneDex.Entities.Marketplace.Workflow;
using Fenlalio.CommonLibrary.Entities;
using Fenlalio.CommonLibrary.Entities.Common;
using Newtonsoft.Json;

namespace AlneDex.Entities.Marketplace.ProcedureTeams
{
    public enum ProcedureOriginSideEnum
    {
        Buyer,
        Supplier
    }

    public class UsersGroup : BaseEntity
    {
        public string UniqueIdentifier { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public bool IsGlobal { get; set; }

        /// <summary>
        /// May be null, in which case OnPersisting sets only the group's identifier.
        /// </summary>
        public EntityList<UsersGroupRole> Roles { get; set; }

        public string OwnerCompany { get; set; }

        public BaseStateEnum ActivationState { get; set; }

        /// <summary>The group and each of its roles get an identifier when first stored.</summary>
        protected override void OnPersisting()
        {
            // Only blank identifiers are filled, so a group keeps the same identifier across later
            // saves.
            if (string.IsNullOrEmpty(UniqueIdentifier)) UniqueIdentifier = Guid.NewGuid().ToString("N");
            if (Roles == null) return;
            foreach (var role in Roles)
            {
                // Roles are not entities of their own, so their identifiers are set here, as part
                // of saving the group.
                if (string.IsNullOrEmpty(role.UniqueIdentifier)) role.UniqueIdentifier = Guid.NewGuid().ToString("N");
            }
        }
    }

    public class UsersGroupRole
    {
        public string UniqueIdentifier { get; set; }

        public string Name { get; set; }

        public EntityList<UsersGroupMember> Members { get; set; }
    }

    public class UsersGroupMember
    {
        public string Key { get; set; }

        public string KeyType { get; set; }

        public string Label { get; set; }
    }

    public class ProcedureTeam : BaseEntity
    {
        public string UniqueIdentifier { get; set; }

        public ProcedureOriginSideEnum BelongsTo { get; set; }

        public bool Default { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string OwnerCompany { get; set; }

        public string ProcedureUniqueName { get; set; }

        public int ProcedureVersion { get; set; }

        public BaseStateEnum ActivationState { get; set; }

        public EntityList<ProcedureTeamDocument> ProcedureDocuments { get; set; }

        /// <summary>
        /// Holds the ids of the users groups the team refers to; UsersGroups returns this same
        /// list.
        /// </summary>
        public AggregationList UsersGroupsIds { get; set; }

        /// <summary>Adding a group records its id in UsersGroupsIds.</summary>
        [JsonIgnore]
        public AggregationList UsersGroups
        {
            // Returns the stored list itself, so changes made through either property affect the
            // same list; it is null until UsersGroupsIds is set.
            get { return UsersGroupsIds; }
        }

        /// <summary>
        /// Get-only and created empty, unlike the other lists of this class, which are null until
        /// set.
        /// </summary>
        public EntityList<UsersGroup> RedefinedUsersGroups { get; } = new EntityList<UsersGroup>();

        public EntityList<ProcedureWorkflowHook> ApprovalWorkflowHooks { get; set; }
    }

    public class ProcedureTeamDocument
    {
        public string DocumentName { get; set; }

        public string DocumentLabel { get; set; }

        public ProcedureOriginSideEnum BelongsTo { get; set; }

        public EntityList<ProcedureTeamMember> ProcedureMembers { get; set; }
    }

    public class ProcedureTeamMember
    {
        public string Key { get; set; }

        public string KeyType { get; set; }

        public string Label { get; set; }

        public int PermissionLevel { get; set; }
    }
}

namespace AlneDex.Entities.Marketplace.ProcedureTeams.BusinessTransactions
{
    using Fenlalio.CommonLibrary.BusinessTransactions;
    using Fenlalio.CommonLibrary.Collections;

    public class CUDProcedureTeamBusinessTransaction : BusinessTransaction
    {
        /// <summary>
        /// Takes its context as application, session and process info, where the catalog
        /// transactions take a loader.
        /// </summary>
        public CUDProcedureTeamBusinessTransaction(ApplicationInfo applicationInfo, SessionInfo sessionInfo, ProcessInfo processInfo)
            : base("CUDProcedureTeam", applicationInfo, sessionInfo, processInfo)
        {
        }

        public CUDProcedureTeamBusinessTransactionInput Input { get; set; }

        /// <summary>Stores every team of the input.</summary>
        public void Execute()
        {
            // Each team is persisted in list order; Input and EntitiesToCreate must be set before
            // this runs.
            foreach (var team in Input.EntitiesToCreate)
            {
                team.Persist();
            }
        }
    }

    public class CUDProcedureTeamBusinessTransactionInput
    {
        public CustomList<ProcedureTeam> EntitiesToCreate { get; set; }
    }
}
