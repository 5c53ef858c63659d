/*
 * Declares an internal ChartPerfmon class that has no members.
 */
namespace CalMAN_Workflow
{
    internal class ChartPerfmon
    {
        
    }
}
