/*
 * Save or restore kinds, passed with work to IWorkflowStatusSplash.SetWork; WorkflowOnly is zero.
 */
namespace CalMAN_Workflow
{
    public enum WorkflowSaveRestoreTypes
    {
        WorkflowOnly,
        WorkflowAndData,
        WorkflowCopyPate,
        CustomerDBNew,
        UserMemory,
        VALUES,
        CalSessionZip,
        SaveOptionsNone
    }
}
