// Stand-in for the WPF Toolkit charting library: scatter data points with nothing drawn between them.
namespace System.Windows.Controls.DataVisualization.Charting
{
    public class ScatterSeries : DataPointSeries
    {
        protected override DataPoint CreateDataPoint()
        {
            return new ScatterDataPoint();
        }
    }
}
