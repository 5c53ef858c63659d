namespace CalMAN_Workflow
{
    /// <summary>
    /// Argument handed to the background load of a workflow or report: the splash that shows its
    /// progress, the file path and the kind of restore.
    /// </summary>
    public class WorkflowStatusSplashArg
    {
        public IWorkflowStatusSplash sender;
        public object arg;
        public WorkflowSaveRestoreTypes restoreType;
    }
}
