/*
 * Describes approval workflows. A workflow owned by a company holds task groups, each group holds
 * tasks built from a user task template, and a procedure hook links a named point of a procedure
 * to a workflow. These types only hold data.
 */
using Fenlalio.CommonLibrary.Entities;
using Fenlalio.CommonLibrary.Entities.Common;

namespace AlneDex.Entities.Marketplace.Workflow
{
    public enum WorkflowGroupTypeEnum
    {
        ALL_MANDATORY_TASK_OF_GROUP_IS_APPROVED,
        ALL_TASK_FROM_THE_GROUP_ARE_CONCLUDED
    }

    public enum ApprovalSignatureTypeEnum
    {
        ELECTRONIC
    }

    public enum TaskPriorityEnum
    {
        NORMAL
    }

    public class ApprovalWorkflow : BaseEntity
    {
        public BaseStateEnum ActivationState { get; set; }

        public string Description { get; set; }

        public string Name { get; set; }

        public string OwnerCompany { get; set; }

        public string HookType { get; set; }

        /// <summary>
        /// Has no default, so it is null until set, unlike Tasks on each group.
        /// </summary>
        public EntityList<ApprovalWorkflowTaskGroup> TaksGroups { get; set; }
    }

    public class ApprovalWorkflowTaskGroup
    {
        /// <summary>
        /// Holds the group's position as a number; nothing here sorts the list by it.
        /// </summary>
        public int Order { get; set; }

        public WorkflowGroupTypeEnum Type { get; set; }

        public int ApprovalsRequiredForSuccess { get; set; }

        /// <summary>
        /// Created empty, so tasks can be added without a null check.
        /// </summary>
        public EntityList<ApprovalWorkflowTask> Tasks { get; set; } = new EntityList<ApprovalWorkflowTask>();
    }

    public class ApprovalWorkflowTask
    {
        public bool IsEnoughtForApproval { get; set; }

        public int Order { get; set; }

        public ApprovalSignatureTypeEnum RequiredSignature { get; set; }

        /// <summary>
        /// The task's description, owner, priority and notification settings come from this
        /// template.
        /// </summary>
        public UserTaskTemplate Template { get; set; }
    }

    public class UserTaskTemplate
    {
        public string Description { get; set; }

        public string Subject { get; set; }

        public string OwnerCode { get; set; }

        public string OwnerType { get; set; }

        public string OwnerLabel { get; set; }

        public TaskPriorityEnum Priority { get; set; }

        public bool RecurrentTask { get; set; }

        public bool SendNotificationEmail { get; set; }

        public bool SendReminder { get; set; }

        public string OwnerCompanyCode { get; set; }
    }

    public class ProcedureWorkflowHook
    {
        public bool AllowFreeSkeleton { get; set; }

        public string ProcedureHookName { get; set; }

        public string ProcedureHookLabel { get; set; }

        public string ProcedureHookType { get; set; }

        /// <summary>
        /// The workflow this hook links to, which holds the task groups.
        /// </summary>
        public ApprovalWorkflow Workflow { get; set; }

        public EntityList<ProcedureWorkflowHookSkeleton> SkeletonList { get; set; }
    }

    public class ProcedureWorkflowHookSkeleton
    {
    }
}
