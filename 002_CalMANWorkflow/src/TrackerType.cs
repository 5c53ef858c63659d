/*
 * Tracker kinds: workflow or report; Workflow is the default.
 */
namespace CalMAN_Workflow
{
    public enum TrackerType
    {
        Workflow, Report
    }
}
