/*
 * An exception that carries nothing beyond its base, with only a parameterless constructor.
 */
namespace CalMAN_Workflow
{
    [System.Serializable()]
    public class WorkflowReportNotLicensedException : System.Exception
    {
        public WorkflowReportNotLicensedException() : base() { }
    }
}
