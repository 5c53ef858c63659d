// Stand-in for the WPF Toolkit charting library: the scatter series built on one series definition.
namespace System.Windows.Controls.DataVisualization.Charting.Compatible
{
    public class ScatterSeries : DefinitionSeries
    {
        public ScatterSeries()
        {
            SeriesDefinitions.Add(new SeriesDefinition());
        }

        protected override DataPoint CreateDataPoint()
        {
            return new ScatterDataPoint();
        }
    }
}
