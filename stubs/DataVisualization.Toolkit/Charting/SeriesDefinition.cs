// Stand-in for the WPF Toolkit charting library: the items, value paths and point style of one part of a definition series.
using System.Collections;

namespace System.Windows.Controls.DataVisualization.Charting
{
    public class SeriesDefinition : FrameworkElement
    {
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(SeriesDefinition),
            new PropertyMetadata(null, DefinitionChanged));

        public static readonly DependencyProperty DataPointStyleProperty = DependencyProperty.Register("DataPointStyle", typeof(Style), typeof(SeriesDefinition),
            new PropertyMetadata(null, DefinitionChanged));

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
                Changed();
            }
        }

        public string DependentValuePath
        {
            get { return mDependentValuePath; }
            set
            {
                mDependentValuePath = value;
                Changed();
            }
        }

        public TimeSpan TransitionDuration { get; set; }

        internal DefinitionSeries Owner { get; set; }

        private void Changed()
        {
            if (Owner != null)
                Owner.DefinitionChanged();
        }

        private static void DefinitionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((SeriesDefinition)d).Changed();
        }
    }
}
