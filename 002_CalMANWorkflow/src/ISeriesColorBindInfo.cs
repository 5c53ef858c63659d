/*
 * Chooses a series brush for a measured point and a chart style.
 */
using Cal.CalIO;

namespace CalMAN_Workflow
{
    public interface ISeriesColorBindInfo
    {
        IBrushInfo GetBrush(MeasureDataPoint refPoint, ChartStyle chartStyle);
    }
}
