/*
 * Report request kinds: print, or save to PDF.
 */
namespace CalMAN_Workflow
{
    public enum ReportRequestType
    {
        Print,
        SaveToPDF
    }
}
