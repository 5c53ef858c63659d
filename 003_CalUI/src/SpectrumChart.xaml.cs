using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.DataVisualization;
using System.Windows.Controls.DataVisualization.Charting.Primitives;
using System.Windows.Controls.DataVisualization.Charting;
using System.Windows.Data;
using System.Windows.Media;
using CalMAN_Workflow;
using System.Windows.Shapes;

namespace CalUI
{
    /// <summary>
    /// Spectrum Chart
    /// The is the main chart for data display in spectrum mode
    /// There are three chartseries available using this component
    /// The main target is series 1 - TargetSeriesData
    /// The measured is series 2 - MeasuredSeriesData
    /// The fitted target/interactive series is 3 - InteractiveSeriesData
    /// </summary>
    public partial class SpectrumChart : BaseChart
    {
        //hold a reference to spectrumvm
        private SpectrumVM _ChartVM;

        public SpectrumChart()
        {
            InitializeComponent();

            //bind the ViewModel to BaseChart dependency props
            //this binding should take effect when the TargetBindings property changes
            //this is a List<SeriesBindingInfo> which is created on the fly
            Binding binding = new Binding("ChartVM.TargetBindings") { Source = this };
            // The path goes through ChartVM, so each series property is null until ChartVM is set,
            // and it re-reads its list only when ChartVM raises its change notification.
            this.SetBinding(BaseChart.TargetSeriesDataProperty, binding);

            binding = new Binding("ChartVM.MeasuredBindings") { Source = this };
            this.SetBinding(BaseChart.MeasuredSeriesDataProperty, binding);

            binding = new Binding("ChartVM.InteractiveBindings") { Source = this };
            this.SetBinding(BaseChart.InteractiveSeriesDataProperty, binding);        

            this.DataContextChanged += new DependencyPropertyChangedEventHandler(SpectrumChart_DataContextChanged);
        
        }

        private void SpectrumChart_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Only a SpectrumWindow DataContext sets the view model. Any other or null DataContext
            // leaves ChartVM as it is, and a window whose CurrentChartVM is not a SpectrumVM sets
            // it to null.
            SpectrumWindow win = e.NewValue as SpectrumWindow;
            
            if (win != null)
                ChartVM = win.CurrentChartVM as SpectrumVM;
        }
              

        /// <summary>
        /// Use this property to access the VM - the window will bind it to this property
        /// when the DataContext is set for SpectrumWindow
        /// </summary>
        public SpectrumVM ChartVM
        {
            get { return _ChartVM; }
            // The notification fires only for a different instance, and the three series bindings
            // depend on it to pick up the new view model's lists.
            set { if (_ChartVM != value) { _ChartVM = value; OnPropertyChanged("ChartVM"); } }

        }

        #region Overridden ResetSeries - To update the series
        //these functions are called from BaseChart.OnTargetSeriesDataChanged etc
        //when the bindings are created.

        /// <summary>
        /// Process any change to target series bindings
        /// </summary>
        protected override void ResetTargetSeriesData()
        {
            // Each set has its own vertical axis: targets on AxisY_CMF, measured on AxisY and
            // interactive on AxisY_SPD_XYZ. All of them share AxisX.
            SetSeries(StaticChartInfo.TargetSeriesPrefix, this.MainChart, this.TargetSeriesData, false, AxisY_CMF);
        }

        /// <summary>
        /// Process any changes to Measured series bindings
        /// </summary>
        protected override void ResetMeasuredSeriesData()
        {
            SetSeries(StaticChartInfo.MeasuredSeriesPrefix, this.MainChart, this.MeasuredSeriesData, false, AxisY);
        }

        /// <summary>
        /// Process any changes to the Interactive path - applies to fiting path also
        /// </summary>
        protected override void ResetInteractiveSeriesData()
        {
            SetSeries(StaticChartInfo.InteractiveSeriesPrefix, this.MainChart, this.InteractiveSeriesData, false, AxisY_SPD_XYZ);
        }

        /// <summary>
        /// Uses the bindings passed to update series on chart. Currently it
        /// deletes all existing series with the ChartName as prefix on any call
        /// Once a new selection has been added all data is added
        /// </summary>
        protected void SetSeries(string prefix, Chart chart, List<SeriesBindingInfo> newBindings, bool isInteractive, LinearAxis axisForData)
        {
            // Matching series are gathered first and removed in a second loop, because removing
            // from chart.Series while enumerating it would break the enumeration.
            List<ISeries> series = new List<ISeries>();

            //first remove the existing series from the series
            foreach (ISeries tseries in chart.Series)
            {
                if ((tseries as FrameworkElement) != null)
                {
                    // Only the text before the first underscore of the name is compared, so a
                    // prefix containing '_' never matches. Series that are not FrameworkElements
                    // are never removed.
                    if ((tseries as FrameworkElement).Name.Split(new char[] { '_' })[0] == prefix)
                        series.Add(tseries);                    
                }                    
            }

            foreach (ISeries tseries in series)
            {
                UnBindSeries(tseries);
                chart.Series.Remove(tseries);
            }

            //see if we have identifiable data to be added - if not then do nothing
            Binding bindTest;
            ISeries newSeries;
            int sCount = 0;

            // newBindings must not be null, because foreach over a null list throws.
            foreach (SeriesBindingInfo sinfo in newBindings)
            {
                // Entries without a binding are skipped without using up a number, so the names
                // stay consecutive.
                bindTest = Util.GetBinding(sinfo);
                if (bindTest != null)
                {
                    newSeries = GetSeries(sinfo, MainChart, isInteractive, axisForData);
                    // GetSeries gives null for display types other than Line and FilledNormal, so
                    // those entries add nothing.
                    if (newSeries as FrameworkElement != null)
                    {
                        (newSeries as FrameworkElement).Name = prefix + "_" + sCount;
                        (newSeries as FrameworkElement).Tag = sinfo;
                        // The name set above (prefix "P" gives P_0, P_1, ...) is what the removal
                        // loop matches, and the Tag is where Polyline_Loaded reads the colour.
                        sCount++;
                        chart.Series.Add(newSeries);                        
                    }

                }

            }


        }

        /// <summary>
        /// Returns either a line series or an area series
        /// with appropriate styling and bindings from seriesInfo
        /// </summary>
        /// <param name="seriesInfo"></param>
        protected ISeries GetSeries(SeriesBindingInfo seriesInfo, Chart chart, bool IsInteractive, LinearAxis axisForData)
        {
            ISeries newSeries = null;

            switch (seriesInfo.SeriesDisplayType)
            {
                case ChartStyle.LINE:
                    // The line style hooks Polyline_Loaded to colour the stroke, and the empty
                    // point template draws no markers.
                    newSeries = new LineSeries();
                    (newSeries as FrameworkElement).Style = this.Resources["NormalLineSeriesStyle"] as Style;
                    (newSeries as DataPointSeries).DataPointStyle = this.Resources["NormalLineDataPoint"] as Style;

                    (newSeries as LineSeries).IndependentAxis = this.AxisX;
                    (newSeries as LineSeries).DependentRangeAxis = axisForData;
                    break;
                case ChartStyle.AREA:
                    // The path style draws fills at half opacity so overlapping areas stay
                    // visible, and the empty point template draws no markers.
                    newSeries = new System.Windows.Controls.DataVisualization.Charting.Compatible.AreaSeries();
                    (newSeries as FrameworkElement).Style = this.Resources["AreaSeriesPerfStyle1"] as Style;
                    (newSeries as System.Windows.Controls.DataVisualization.Charting.Compatible.AreaSeries).DataPointStyle = this.Resources["AreaPointStyle"] as Style;
                    (newSeries as System.Windows.Controls.DataVisualization.Charting.Compatible.AreaSeries).PathStyle = this.Resources["AreaSeriesPolygonPerfStyle"] as Style;
                    (newSeries as System.Windows.Controls.DataVisualization.Charting.Compatible.AreaSeries).IndependentAxis = this.AxisX;
                    (newSeries as System.Windows.Controls.DataVisualization.Charting.Compatible.AreaSeries).DependentRangeAxis = axisForData;
                    break;
                default:
                    break;
            }

            if (newSeries != null)
            {
                // A definition-based series takes its data through SeriesDefinitions[0], which
                // must already exist or the indexing throws.
                if (newSeries is DefinitionSeries)
                {
                    (newSeries as DefinitionSeries).SeriesDefinitions[0].TransitionDuration = seriesInfo.TransitionDuration;
                    (newSeries as DefinitionSeries).SeriesDefinitions[0].SetBinding(SeriesDefinition.ItemsSourceProperty, Util.GetBinding(seriesInfo));
                    (newSeries as DefinitionSeries).SeriesDefinitions[0].DependentValuePath = seriesInfo.DependentPath;
                    (newSeries as DefinitionSeries).SeriesDefinitions[0].IndependentValuePath = seriesInfo.IndependentPath;
                }

                // LineSeries takes its data, value paths and transition directly on the series.
                if (newSeries is DataPointSeries)
                {
                    (newSeries as DataPointSeries).TransitionDuration = seriesInfo.TransitionDuration;
                    (newSeries as DataPointSeries).SetBinding(DataPointSeries.ItemsSourceProperty, Util.GetBinding(seriesInfo));
                    (newSeries as DataPointSeries).DependentValuePath = seriesInfo.DependentPath;
                    (newSeries as DataPointSeries).IndependentValuePath = seriesInfo.IndependentPath;
                }
            }

                
            return newSeries;
        }

        #endregion // Overridden ResetSeries - To update the series

        /// <summary>
        /// On the loaded for the DataPointStyle Polyline set the stroke from the attached
        /// SeriesBindingInfo
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Polyline_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire again whenever the polyline re-enters the visual tree, so the stroke
            // is looked up afresh each time.
            bool bFound = false;
            Polyline line = (Polyline)sender;
            Brush theBrush = new SolidColorBrush(Colors.LightGray);

            for (int i = 0; i < MainChart.Series.Count; i++)
            {
                FrameworkElement temp = MainChart.Series[i] as FrameworkElement;
                // The owning series is found by visual ancestry, because the polyline has no
                // direct link to its SeriesBindingInfo.
                if (temp != null && line.IsDescendantOf(temp))
                {
                    if (temp.Tag is SeriesBindingInfo)
                    {
                        SeriesBindingInfo info = temp.Tag as SeriesBindingInfo;
                        // A tagged series without colour info ends the search unfound, so the line
                        // falls back to gray below.
                        if (info.SeriesColorInfo == null)
                            break;
                        
                        IBrushInfo theInfo = info.SeriesColorInfo.GetBrush(null, ChartStyle.LINE);
                        theBrush = Util.GetBrush(theInfo);
                        bFound = true;
                        break;
                    }
                }
            }
            // Any line whose series has no SeriesBindingInfo tag or no colour info is drawn gray.
            if(!bFound)
            {
                theBrush = new SolidColorBrush(Colors.Gray);
            }
            line.Stroke = theBrush;
        }               
    }
}
