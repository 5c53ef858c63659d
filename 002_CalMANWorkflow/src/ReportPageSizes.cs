/*
 * Report page sizes, Letter or A4, each in portrait or landscape.
 */
namespace CalMAN_Workflow
{
    public enum ReportPageSizes
    {
        Letter,
        Letter_Landscape,
        A4,
        A4_Landscape
    }
}
