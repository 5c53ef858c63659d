// Stand-in for the WPF Toolkit charting library: the area series built on one series definition, filled down to the dependent axis' zero.
using System.Windows.Shapes;

namespace System.Windows.Controls.DataVisualization.Charting.Compatible
{
    public class AreaSeries : DefinitionSeries
    {
        public static readonly DependencyProperty PathStyleProperty = DependencyProperty.Register("PathStyle", typeof(Style), typeof(AreaSeries),
            new PropertyMetadata(null, (d, e) => ((AreaSeries)d).DefinitionChanged()));

        public AreaSeries()
        {
            SeriesDefinitions.Add(new SeriesDefinition());
        }

        public Style DataPointStyle
        {
            get { return SeriesDefinitions[0].DataPointStyle; }
            set { SeriesDefinitions[0].DataPointStyle = value; }
        }

        public Style PathStyle
        {
            get { return (Style)GetValue(PathStyleProperty); }
            set { SetValue(PathStyleProperty, value); }
        }

        protected override DataPoint CreateDataPoint()
        {
            return new AreaDataPoint();
        }

        protected override Shape CreateTrack()
        {
            // The fill is always SteelBlue here, where the library colours each series from the
            // chart's palette.
            Path area = new Path { Fill = System.Windows.Media.Brushes.SteelBlue };
            if (PathStyle != null)
                area.Style = PathStyle;
            return area;
        }
    }
}
