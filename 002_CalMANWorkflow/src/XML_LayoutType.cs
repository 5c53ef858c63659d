/*
 * Saved layout kinds: a layout or a report.
 */
namespace CalMAN_Workflow
{
    public enum XML_LayoutType
    {
        Layout,
        Report
    }
}
