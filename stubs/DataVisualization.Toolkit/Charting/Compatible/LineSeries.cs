// Stand-in for the WPF Toolkit charting library: the line series built on one series definition.
using System.Windows.Shapes;

namespace System.Windows.Controls.DataVisualization.Charting.Compatible
{
    public class LineSeries : DefinitionSeries
    {
        public static readonly DependencyProperty PolylineStyleProperty = Charting.LineSeries.PolylineStyleProperty.AddOwner(typeof(LineSeries),
            new PropertyMetadata(null, (d, e) => ((LineSeries)d).DefinitionChanged()));

        public LineSeries()
        {
            SeriesDefinitions.Add(new SeriesDefinition());
        }

        public Style PolylineStyle
        {
            get { return (Style)GetValue(PolylineStyleProperty); }
            set { SetValue(PolylineStyleProperty, value); }
        }

        protected override DataPoint CreateDataPoint()
        {
            return new LineDataPoint();
        }

        protected override Shape CreateTrack()
        {
            return DataPoint.CreateLine(PolylineStyle);
        }
    }
}
