// Stand-in for the WPF Toolkit charting library: a line through line data points.
using System.Windows.Shapes;

namespace System.Windows.Controls.DataVisualization.Charting
{
    public class LineSeries : DataPointSeries
    {
        public static readonly DependencyProperty PolylineStyleProperty = DependencyProperty.Register("PolylineStyle", typeof(Style), typeof(LineSeries),
            new PropertyMetadata(null, (d, e) => ((LineSeries)d).Refresh()));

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
