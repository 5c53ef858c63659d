/*
 * Window display modes: workflow, report, or customer database.
 */
namespace CalMAN_Workflow
{
    public enum WindowDisplayModes
    {
        Workflow,
        Report,
        CustomerDB
    }
}
