/*
 * Saved data history kinds: a plain history or a report page.
 */
namespace CalMAN_Workflow
{
    public enum XML_DataHistoryType
    {
        DataHistory,
        ReportPage
    }
}
