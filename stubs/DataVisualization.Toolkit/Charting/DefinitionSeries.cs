// Stand-in for the WPF Toolkit charting library: a series drawn from its series definitions, each with its own items.
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows.Shapes;

namespace System.Windows.Controls.DataVisualization.Charting
{
    public abstract class DefinitionSeries : Series
    {
        private readonly ObservableCollection<SeriesDefinition> mSeriesDefinitions = new ObservableCollection<SeriesDefinition>();

        protected DefinitionSeries()
        {
            mSeriesDefinitions.CollectionChanged += DefinitionsChanged;
        }

        public Collection<SeriesDefinition> SeriesDefinitions
        {
            get { return mSeriesDefinitions; }
        }

        protected abstract DataPoint CreateDataPoint();

        /// <summary>The line or area drawn through the points of a definition, or null.</summary>
        protected virtual Shape CreateTrack()
        {
            return null;
        }

        internal void DefinitionChanged()
        {
            Refresh();
        }

        protected override void Rebuild()
        {
            foreach (SeriesDefinition definition in mSeriesDefinitions)
                AddPoints(definition.ItemsSource, definition.IndependentValuePath, definition.DependentValuePath, definition.DataPointStyle, CreateDataPoint, CreateTrack());
        }

        private void DefinitionsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            foreach (SeriesDefinition definition in mSeriesDefinitions)
                definition.Owner = this;
            Refresh();
        }
    }
}
