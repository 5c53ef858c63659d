/*
 * Marks objects that expose a chart style property.
 */
namespace CalMAN_Workflow
{
    public interface IHasChartStyle
    {
        ChartStyleProperty ChartStyleProp { get; }
    }
}
