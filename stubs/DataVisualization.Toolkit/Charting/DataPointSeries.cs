// Stand-in for the WPF Toolkit charting library: a series that takes its items, value paths and point style itself.
using System.Collections;
using System.Windows.Shapes;

namespace System.Windows.Controls.DataVisualization.Charting
{
    public abstract class DataPointSeries : Series
    {
        public static readonly DependencyProperty ItemsSourceProperty = SeriesDefinition.ItemsSourceProperty.AddOwner(typeof(DataPointSeries),
            new PropertyMetadata(null, PlotChanged));

        public static readonly DependencyProperty DataPointStyleProperty = SeriesDefinition.DataPointStyleProperty.AddOwner(typeof(DataPointSeries),
            new PropertyMetadata(null, PlotChanged));

        private string mIndependentValuePath;
        private string mDependentValuePath;

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public Style DataPointStyle
        {
            get { return (Style)GetValue(DataPointStyleProperty); }
            set { SetValue(DataPointStyleProperty, value); }
        }

        public string IndependentValuePath
        {
            get { return mIndependentValuePath; }
            set
            {
                mIndependentValuePath = value;
                Refresh();
            }
        }

        public string DependentValuePath
        {
            get { return mDependentValuePath; }
            set
            {
                mDependentValuePath = value;
                Refresh();
            }
        }

        protected abstract DataPoint CreateDataPoint();

        /// <summary>The line or area drawn through the points, or null.</summary>
        protected virtual Shape CreateTrack()
        {
            return null;
        }

        protected override void Rebuild()
        {
            AddPoints(ItemsSource, IndependentValuePath, DependentValuePath, DataPointStyle, CreateDataPoint, CreateTrack());
        }

        private static void PlotChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DataPointSeries)d).Refresh();
        }
    }
}
