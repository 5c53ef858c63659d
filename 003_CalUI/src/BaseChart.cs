using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.DataVisualization.Charting;
using System.Windows.Data;
using CalMAN_Workflow;

namespace CalUI
{
    /// <summary>
    /// The base of the charts: it holds the measured, target and interactive series bindings of the chart's
    /// view model and has the chart rebuild a group of series when its bindings change (not while the view
    /// model is being swapped). A point moved on a chart is reported through ValueChangedEvent.
    /// </summary>
    public class BaseChart : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Bubbles, so a handler on any ancestor gets moved points from every chart below it.
        /// </summary>
        public static readonly RoutedEvent ValueChangedEvent = EventManager.RegisterRoutedEvent("ValueChanged", RoutingStrategy.Bubble, typeof(ValueChangedEventHandler), typeof(BaseChart));

        /// <summary>
        /// The coerce callback turns a null set or bound value into a new empty list. The null
        /// default is not coerced until a value is set, so the getters can still return null on a
        /// new chart.
        /// </summary>
        static public DependencyProperty MeasuredSeriesDataProperty = DependencyProperty.Register("MeasuredSeriesData", typeof(List<SeriesBindingInfo>),
            typeof(BaseChart), new PropertyMetadata(null, MeasuredSeriesDataChanged, NoBindingsAsEmpty));

        static public DependencyProperty TargetSeriesDataProperty = DependencyProperty.Register("TargetSeriesData", typeof(List<SeriesBindingInfo>),
            typeof(BaseChart), new PropertyMetadata(null, TargetSeriesDataChanged, NoBindingsAsEmpty));

        static public DependencyProperty InteractiveSeriesDataProperty = DependencyProperty.Register("InteractiveSeriesData", typeof(List<SeriesBindingInfo>),
            typeof(BaseChart), new PropertyMetadata(null, InteractiveSeriesDataChanged, NoBindingsAsEmpty));

        public event PropertyChangedEventHandler PropertyChanged;

        public event ValueChangedEventHandler ValueChanged
        {
            add { AddHandler(ValueChangedEvent, value); }
            remove { RemoveHandler(ValueChangedEvent, value); }
        }

        /// <summary>
        /// Set while the view model is swapped; the series are then rebuilt once afterwards.
        /// </summary>
        public bool ChartVMChanging { get; set; }

        public List<SeriesBindingInfo> MeasuredSeriesData
        {
            get { return (List<SeriesBindingInfo>)GetValue(MeasuredSeriesDataProperty); }
            set { SetValue(MeasuredSeriesDataProperty, value); }
        }

        public List<SeriesBindingInfo> TargetSeriesData
        {
            get { return (List<SeriesBindingInfo>)GetValue(TargetSeriesDataProperty); }
            set { SetValue(TargetSeriesDataProperty, value); }
        }

        public List<SeriesBindingInfo> InteractiveSeriesData
        {
            get { return (List<SeriesBindingInfo>)GetValue(InteractiveSeriesDataProperty); }
            set { SetValue(InteractiveSeriesDataProperty, value); }
        }

        /// <summary>
        /// Empty by default; a subclass overrides them to rebuild that group of series. They are
        /// called only from the change callbacks, never while ChartVMChanging is set.
        /// </summary>
        protected virtual void ResetMeasuredSeriesData()
        {
        }

        protected virtual void ResetTargetSeriesData()
        {
        }

        protected virtual void ResetInteractiveSeriesData()
        {
        }

        /// <summary>
        /// Takes the items binding off a series, so it no longer follows its data after it leaves the chart.
        /// </summary>
        protected void UnBindSeries(ISeries series)
        {
            // DataPointSeries and DefinitionSeries are each cleared on their own; any other series
            // type is left as it is.
            DataPointSeries pointSeries = series as DataPointSeries;
            if (pointSeries != null)
                BindingOperations.ClearBinding(pointSeries, DataPointSeries.ItemsSourceProperty);

            DefinitionSeries definitionSeries = series as DefinitionSeries;
            if (definitionSeries != null)
            {
                // Each definition carries its own ItemsSource binding, so each one is cleared.
                foreach (SeriesDefinition definition in definitionSeries.SeriesDefinitions)
                    BindingOperations.ClearBinding(definition, SeriesDefinition.ItemsSourceProperty);
            }
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private static object NoBindingsAsEmpty(DependencyObject propertyOwner, object value)
        {
            // Each null gets a new list, a new reference, so setting null twice still raises the
            // change callback.
            return value ?? new List<SeriesBindingInfo>();
        }

        private static void MeasuredSeriesDataChanged(DependencyObject propertyOwner, DependencyPropertyChangedEventArgs e)
        {
            // During a swap the rebuild is skipped here, so the series are rebuilt once afterwards
            // rather than once per property.
            BaseChart chart = propertyOwner as BaseChart;
            if (chart != null && !chart.ChartVMChanging)
                chart.ResetMeasuredSeriesData();
        }

        private static void TargetSeriesDataChanged(DependencyObject propertyOwner, DependencyPropertyChangedEventArgs e)
        {
            BaseChart chart = propertyOwner as BaseChart;
            if (chart != null && !chart.ChartVMChanging)
                chart.ResetTargetSeriesData();
        }

        private static void InteractiveSeriesDataChanged(DependencyObject propertyOwner, DependencyPropertyChangedEventArgs e)
        {
            BaseChart chart = propertyOwner as BaseChart;
            if (chart != null && !chart.ChartVMChanging)
                chart.ResetInteractiveSeriesData();
        }
    }
}
