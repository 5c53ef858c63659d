/*
 * Handler signature for report requests, carrying ReportRequestEventArgs.
 */
namespace CalMAN_Workflow
{
    public delegate void ReportRequestEventHandler(object sender, ReportRequestEventArgs e);
}
