/*
 * Draws DataVisualization charts from an IBarLineColumnVM as two stacked Chart controls: MainChart
 * holds the measured and target series with bound axes, and SecondChart, built over it with its
 * own axis instances and no grid lines, holds the interactive series. Setting ChartVM, changing an
 * axis type, or the view model's clear request all lead to ResetChart. ResetChart tears down both
 * charts, then rebuilds them through CreateChart, SetAxes and SetSeries in that order, because
 * series take their axes by index from chart.Axes. Data point template handlers let the user drag
 * interactive columns and scatter points, turning pointer pixels into axis values reported through
 * BaseChart.ValueChangedEvent. Each series carries its SeriesBindingInfo in Tag and a prefix_index
 * Name, which later lookups rely on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls.DataVisualization;
using System.Windows.Controls.DataVisualization.Charting;
using System.Diagnostics;

using System.Windows.Shapes;

using CalMAN_Workflow;

using Cal.CalIO;

using LineSeries = System.Windows.Controls.DataVisualization.Charting.Compatible.LineSeries;
using ScatterSeries = System.Windows.Controls.DataVisualization.Charting.Compatible.ScatterSeries;


namespace CalUI
{
    public partial class LineChart : BaseChart
    {
        /// <summary>
        /// Plot area grid reported by PlotArea_Loaded; null until that handler has run.
        /// </summary>
        protected Grid _MainChartPlotArea;
        protected Grid _MainChartPlotAreaForeground;

        /// <summary>
        /// Six axis instances, one per axis kind and direction. SetAxes puts one X and one Y of
        /// them on a chart, and DestroyChartAxis and RenewAxes swap in fresh instances so an
        /// instance is not carried over to another chart.
        /// </summary>
        LogarithmicAxis yLogAxis = new LogarithmicAxis();
        LinearAxis yLinearAxis = new LinearAxis();
        CategoryAxis yCatAxis = new CategoryAxis();
        LogarithmicAxis xLogAxis = new LogarithmicAxis();
        LinearAxis xLinearAxis = new LinearAxis();
        CategoryAxis xCatAxis = new CategoryAxis();

        /// <summary>
        /// Backing field for DependentAxis.
        /// </summary>
        IRangeAxis _DependentAxis = null;
 
        /// <summary>
        /// Trend lines built from TrendLinesInfo; ResetTrendLines removes and rebuilds the whole
        /// list at once.
        /// </summary>
        protected List<TrendLine> ChartTrendLines = new List<TrendLine>();

        IBarLineColumnVM _ChartVM = null;
        
        /// <summary>
        /// SeriesBindingInfo of the series whose interactive column is being dragged; set on left
        /// button down, read and cleared on left button up.
        /// </summary>
        SeriesBindingInfo currentMovingBindingInfo = null;
        bool movingPoint;  


        public LineChart()
        {
            Stopwatch clo1 = new Stopwatch();
            clo1.Start();    
            yLogAxis = new LogarithmicAxis();
            yLinearAxis = new LinearAxis();
            yCatAxis = new CategoryAxis();
            xLogAxis = new LogarithmicAxis();
            xLinearAxis = new LinearAxis();
            xCatAxis = new CategoryAxis();
            clo1.Stop();
            // InitializeComponent must run before the FindResource calls below, since the axis
            // label styles come from this control's XAML resources.
            InitializeComponent();

            Style linearStyle = (Style)this.FindResource("LinearAxisStyle");
            xLinearAxis.AxisLabelStyle = linearStyle;
            yLinearAxis.AxisLabelStyle = linearStyle;

            Style catStyle = (Style)this.FindResource("CategoryAxisStyle");
            xCatAxis.AxisLabelStyle = catStyle;
            yCatAxis.AxisLabelStyle = catStyle;

            Style logStyle = (Style)this.FindResource("LogAxisStyle");
            xLogAxis.AxisLabelStyle = logStyle;
            yLogAxis.AxisLabelStyle = logStyle;

            Binding bind = null;

            // Each dependency property follows a path through ChartVM with this control as source,
            // so its value is read again whenever ChartVM raises a property change; the change
            // callbacks then rebuild the chart or the trend lines.
            bind = new Binding("ChartVM.MeasuredBindings") { Source = this };
            this.SetBinding(MeasuredSeriesDataProperty, bind);

            bind = new Binding("ChartVM.TargetBindings") { Source = this };
            this.SetBinding(TargetSeriesDataProperty, bind);

            bind = new Binding("ChartVM.InteractiveBindings") { Source = this };
            this.SetBinding(InteractiveSeriesDataProperty, bind);

            bind = new Binding("ChartVM.XAxisType") { Source = this };
            this.SetBinding(XAxisTypeProperty, bind);

            bind = new Binding("ChartVM.YAxisType") { Source = this };
            this.SetBinding(YAxisTypeProperty, bind);

            bind = new Binding("ChartVM.TrendLines") { Source = this };
            this.SetBinding(TrendLinesInfoProperty, bind);

            // ChartVM is still null here, so this only clears; the charts are built once a view
            // model is set.
            ResetChart();
            Control some = new Control();

        }



        /// <summary>
        /// This is the main visual layer of the chart
        /// </summary>
        public Chart MainChart
        {
            get { return _MainChart; }
            // The old chart leaves LayoutRoot before the new one is added, so only one main chart
            // is in the layout; a null value just removes the old one.
            protected set
            {
                if (_MainChart != value && _MainChart != null)
                {
                    // Clear old main chart
                    if (LayoutRoot.Children.Contains(_MainChart))
                        LayoutRoot.Children.Remove(_MainChart);
                }

                _MainChart = value;

                if (_MainChart != null)
                    LayoutRoot.Children.Add(_MainChart);
                OnPropertyChanged("MainChart");
            }
        }


        /// <summary>
        /// This is the second visual layer on the chart that can have changing objects
        /// </summary>
        public Chart SecondChart { get; set; }




        public Grid MainChartPlotArea
        {
            get { return _MainChartPlotArea; }
            protected set
            {
                // A change is raised only when a different grid is set.
                if (_MainChartPlotArea != value)
                {
                    _MainChartPlotArea = value;
                    OnPropertyChanged("MainChartPlotArea");
                }
            }
        }

        public Grid MainChartPlotAreaForeground
        {
            get { return _MainChartPlotAreaForeground; }
            protected set
            {
                if (_MainChartPlotAreaForeground != value)
                {
                    _MainChartPlotAreaForeground = value;
                    OnPropertyChanged("MainChartPlotAreaForeground");
                }
            }
        }






        /// <summary>
        /// Bound in the constructor to ChartVM.TrendLines. Only a new list instance triggers
        /// TrendLinesChagned; adding to the same list raises no callback, since the stored
        /// reference does not change.
        /// </summary>
        static public DependencyProperty TrendLinesInfoProperty = DependencyProperty.Register(
    "TrendLinesInfo", typeof(List<TrendLineInfo>),
    typeof(LineChart), new PropertyMetadata(new PropertyChangedCallback(TrendLinesChagned)));

        public List<TrendLineInfo> TrendLinesInfo
        {
            get
            {
                return (List<TrendLineInfo>)GetValue(TrendLinesInfoProperty);
            }
            set
            {
                SetValue(TrendLinesInfoProperty, value);
            }
        }

        /// <summary>
        /// Skips the rebuild while ChartVM is being swapped; otherwise discards all trend lines and
        /// creates them again from the new list.
        /// </summary>
        private static void TrendLinesChagned(DependencyObject propertyOwner,
            DependencyPropertyChangedEventArgs e)
        {
            if (propertyOwner is LineChart)
            {
                if (!(propertyOwner as LineChart).ChartVMChanging)
                    (propertyOwner as LineChart).ResetTrendLines();
            }
        }




        /// <summary>
        /// Defaults are Category for X and Range for Y, so before any binding delivers a value the
        /// chart gets a category X axis and a linear Y axis.
        /// </summary>
        static public DependencyProperty XAxisTypeProperty = DependencyProperty.Register(
"XAxisType", typeof(AxisType),
typeof(LineChart), new PropertyMetadata(AxisType.Category, new PropertyChangedCallback(AxisTypeChagned)));

        public AxisType XAxisType
        {
            get
            {
                return (AxisType)GetValue(XAxisTypeProperty);
            }
            set
            {
                SetValue(XAxisTypeProperty, value);
            }
        }


        static public DependencyProperty YAxisTypeProperty = DependencyProperty.Register(
 "YAxisType", typeof(AxisType),
 typeof(LineChart), new PropertyMetadata(AxisType.Range, new PropertyChangedCallback(AxisTypeChagned)));


        public AxisType YAxisType
        {
            get
            {
                return (AxisType)GetValue(YAxisTypeProperty);
            }
            set
            {
                SetValue(YAxisTypeProperty, value);
            }
        }




        /// <summary>
        /// Shared by both axis type properties: a change to either one rebuilds both charts, unless
        /// ChartVM is being swapped.
        /// </summary>
        private static void AxisTypeChagned(DependencyObject propertyOwner,
    DependencyPropertyChangedEventArgs e)
        {
            if (propertyOwner is LineChart)
            {
                if (!(propertyOwner as LineChart).ChartVMChanging)
                    (propertyOwner as LineChart).ResetChart();
            }
        }



        /// <summary>
        /// ResetChart sets this to the main chart's Y axis when that is a range axis, and to null
        /// otherwise; a change is raised only for a new value.
        /// </summary>
        public IRangeAxis DependentAxis
        {
            get { return _DependentAxis; }
            set
            {
                if (_DependentAxis != value)
                {
                    _DependentAxis = value;
                    OnPropertyChanged("DependentAxis");
                }
            }
        }

        public IBarLineColumnVM ChartVM
        {
            get { return _ChartVM; }
            set
            {
                Stopwatch clo = new Stopwatch();
                Stopwatch clo1 = new Stopwatch();
                if (_ChartVM != value)
                {
                    // While this flag is set, ResetChart and the property callbacks return early,
                    // so nothing is rebuilt halfway through moving the handler from the old view
                    // model to the new one.
                    ChartVMChanging = true;
                    // Must run before _ChartVM is replaced, because it unsubscribes through the
                    // ChartVM getter, which still returns the old instance.
                    RemoveChartVM();
                    _ChartVM = value;
                    SetupChartVM();

                    ChartVMChanging = false;

                    clo1.Start();
                    // Rebuilds both charts once for the new view model after the flag is cleared;
                    // a null view model leaves them empty.
                    ResetChart();
                    clo1.Stop();
                    clo.Start();
                    // Lets the ChartVM.* bindings made in the constructor read the new view
                    // model's values; changed axis types or trend lists then go through their
                    // callbacks.
                    OnPropertyChanged("ChartVM");
                    clo.Stop();
                }
            }
        }


        void RemoveChartVM()
        {
            if (ChartVM != null)
            {
                // Unhooking stops a replaced view model from resetting this chart.
                ChartVM.ClearAllOldSeriesRequest -= ChartVM_ClearAllOldSeriesRequest;
            }
        }

        void SetupChartVM()
        {
            if (ChartVM != null)
            {
                // Lets the view model ask for a full rebuild through
                // ChartVM_ClearAllOldSeriesRequest.
                ChartVM.ClearAllOldSeriesRequest += ChartVM_ClearAllOldSeriesRequest;
            }
        }

        void ResetChart()
        {
            Stopwatch clo = new Stopwatch();
            Stopwatch clo1 = new Stopwatch();
            Stopwatch clo2 = new Stopwatch();
            Stopwatch clo3 = new Stopwatch();

            // Does nothing while ChartVM is being swapped; the ChartVM setter calls it again after
            // the flag is cleared.
            if (!ChartVMChanging)
            {
                clo.Start();
                // Series bindings and axes of both charts are released before the charts are
                // dropped.
                DestroyChart(MainChart);
                DestroyChart(SecondChart);

                // The MainChart setter removes the old chart from LayoutRoot; SecondChart is a
                // plain property, so it is removed by hand here.
                MainChart = null;
                if (SecondChart != null && LayoutRoot.Children.Contains(SecondChart))
                    LayoutRoot.Children.Remove(SecondChart);
                SecondChart = null;
                clo.Stop();
                if (ChartVM != null)
                {
                    clo1.Start();
                    // The main chart gets its axes before any series, because GetSeries reads them
                    // from chart.Axes by index.
                    MainChart = CreateChart(true);
                    clo1.Stop();
                    clo2.Start();
                    SetAxes(this, MainChart, true);

                    // SetAxes adds the X axis first and the Y axis second, so index 1 is the
                    // dependent range axis. A category Y axis is not an IRangeAxis: it gives null.
                    DependentAxis = MainChart.Axes[1] as IRangeAxis;
                    clo2.Stop();
                    clo3.Start();
                    // Measured and target series share the main chart; their different name
                    // prefixes let each list be replaced later without touching the other.
                    SetSeries(StaticChartInfo.MeasuredSeriesPrefix, MainChart, MeasuredSeriesData, false);

                    SetSeries(StaticChartInfo.TargetSeriesPrefix, MainChart, TargetSeriesData, false);

                    // The second chart gets its own axis instances, so no axis sits on two charts.
                    RenewAxes();
                    SecondChart = CreateChart(false);
                    SetAxes(this, SecondChart, false);
                    // The interactive list is optional; without it the second chart has axes but
                    // no series.
                    if (InteractiveSeriesData != null)
                        SetSeries(StaticChartInfo.InteractiveSeriesPrefix, SecondChart, InteractiveSeriesData, true);
                    // Added after MainChart, so it comes later among LayoutRoot's children.
                    LayoutRoot.Children.Add(SecondChart);

                    clo3.Stop();
                }
            }
        }


        void DestroyChart(Chart oldChart)
        {
            if (oldChart != null)
            {
                // UnBindSeries is called for each DefinitionSeries before the series collection is
                // cleared; other series kinds are only removed.
                foreach (ISeries series in oldChart.Series)
                { 
                    if(series is DefinitionSeries)
                        UnBindSeries(series as DefinitionSeries);
                }
                oldChart.Series.Clear();  

                DestroyChartAxis(this, oldChart);
            }
        }

        static void DestroyChartAxis( LineChart lineChart,  Chart oldChart)
        {
            if (oldChart != null)
            {
                // The axes are copied first, because the chart's Axes collection is cleared before
                // the loop walks them.
                IAxis[] axisList = oldChart.Axes.ToArray();
                oldChart.Axes.Clear();

                foreach (IAxis axis in axisList)
                {
                    Axis currentAxis = axis as Axis;

                    if (currentAxis != null)
                    {
                        // Writing the current location and orientation back as local values
                        // replaces their bindings to ChartVM.IsHorizontal, so the axis keeps its
                        // present placement after the remaining bindings are cleared below.
                        AxisLocation loc = currentAxis.Location;
                        currentAxis.Location = loc;

                        AxisOrientation orient = currentAxis.Orientation;
                        currentAxis.Orientation = orient;


                        // When the removed axis is one of the six field instances, that field gets
                        // a new, restyled instance, so the next SetAxes starts with an axis that
                        // was never on another chart.
                        if (currentAxis == lineChart.xLinearAxis)
                        {
                            lineChart.xLinearAxis = new LinearAxis();
                            lineChart.xLinearAxis.AxisLabelStyle = (Style)lineChart.FindResource("LinearAxisStyle");
                        }
                        if (currentAxis == lineChart.yLinearAxis)
                        {
                            lineChart.yLinearAxis = new LinearAxis();
                            lineChart.yLinearAxis.AxisLabelStyle = (Style)lineChart.FindResource("LinearAxisStyle");

                        }
                        if (currentAxis == lineChart.xCatAxis)
                        {
                            lineChart.xCatAxis = new CategoryAxis();
                            lineChart.xCatAxis.AxisLabelStyle = (Style)lineChart.FindResource("CategoryAxisStyle");

                        }
                        if (currentAxis == lineChart.yCatAxis)
                        {
                            lineChart.yCatAxis = new CategoryAxis();
                            lineChart.yCatAxis.AxisLabelStyle = (Style)lineChart.FindResource("CategoryAxisStyle");
                        }
                        if (currentAxis == lineChart.xLogAxis)
                        {
                            lineChart.xLogAxis = new LogarithmicAxis();
                            lineChart.xLogAxis.AxisLabelStyle = (Style)lineChart.FindResource("LogAxisStyle");
                        }
                        if (currentAxis == lineChart.yLogAxis)
                        {
                            lineChart.yLogAxis = new LogarithmicAxis();
                            lineChart.yLogAxis.AxisLabelStyle = (Style)lineChart.FindResource("LogAxisStyle");
                        }

                        // Drops the remaining bindings (limits, interval, grid lines, size) from
                        // the detached axis.
                        BindingOperations.ClearAllBindings(currentAxis);
                    }
                }
            }

        }

        /// <summary>
        /// Replaces all six axes with restyled new instances whether or not they are in use;
        /// ResetChart calls it between the two charts so the second chart's SetAxes works on axes
        /// the main chart does not hold.
        /// </summary>
        private void RenewAxes()
        {
            xLinearAxis = new LinearAxis();
            xLinearAxis.AxisLabelStyle = (Style)FindResource("LinearAxisStyle");
            yLinearAxis = new LinearAxis();
            yLinearAxis.AxisLabelStyle = (Style)FindResource("LinearAxisStyle");
            xCatAxis = new CategoryAxis();
            xCatAxis.AxisLabelStyle = (Style)FindResource("CategoryAxisStyle");
            yCatAxis = new CategoryAxis();
            yCatAxis.AxisLabelStyle = (Style)FindResource("CategoryAxisStyle");
            xLogAxis = new LogarithmicAxis();
            xLogAxis.AxisLabelStyle = (Style)FindResource("LogAxisStyle");
            yLogAxis = new LogarithmicAxis();
            yLogAxis.AxisLabelStyle = (Style)FindResource("LogAxisStyle");
        }

        Chart CreateChart(bool isMain)
        {
            Chart newChart = new Chart();

            if (isMain)
            {
                // Resources[...] reads only this control's own dictionary, while FindResource
                // below also searches up the element tree.
                newChart.Template = (ControlTemplate)this.Resources["ChartControlTemplate1"];
                newChart.Name = "_MainChart";
            }
            else
            {
                newChart.Template = (ControlTemplate)this.Resources["SecondChartControlTemplate"];
                // The second chart's visibility follows the count of interactive bindings through
                // the converter. Its source is the view model held at creation, so a new view
                // model needs a new chart, which the ChartVM setter gets through ResetChart.
                newChart.SetBinding(UIElement.VisibilityProperty, new Binding("InteractiveBindings") { Source = ChartVM, Converter = (IValueConverter)this.FindResource("CountToVisibilityConverter") });


                        newChart.Name = "_SecondChart";
            }

            newChart.TitleStyle = (Style)this.Resources["TitleStyle1"];
            newChart.LegendStyle = (Style)this.Resources["LegendStyle1"];
 
            // Both charts take their title from the view model's LineChartWindow.ChartTitle.
            BindingOperations.SetBinding(newChart, Chart.TitleProperty, new Binding("LineChartWindow.ChartTitle") { Source = ChartVM });

            return newChart;
        }



        void ResetTrendLines()
        {
            // Each existing trend line is asked to remove itself from the chart before the list is
            // cleared.
            foreach (TrendLine trendLine in ChartTrendLines)
            {
                trendLine.RemoveFromChart();
            }
            ChartTrendLines.Clear();


            // A null list leaves the chart with no trend lines; otherwise each info yields one
            // TrendLine with its value and its color converted to a WPF color.
            if (TrendLinesInfo != null)
            {


                foreach (TrendLineInfo info in TrendLinesInfo)
                {
                    ChartTrendLines.Add(new TrendLine(this, info.TrendValue, Util.GetWPF_Color(info.TrendColor)));
                }
            }
        }


        /*---------------------------*/
        /* Command Event Handlers 
        /*---------------------------*/

        void ChartVM_ClearAllOldSeriesRequest(object sender, EventArgs e)
        {
            // The view model's request to clear old series is served by a full rebuild of both
            // charts.
            ResetChart();
        }
              


        /// <summary>
        /// Clears the target chart's axes, picks one X and one Y instance from lineChart by
        /// XAxisType and YAxisType, binds them to ChartVM, and adds X then Y. ChartVM must be
        /// non-null, since IsHorizontal is read directly; ResetChart only calls this when it is
        /// set.
        /// </summary>
        protected static void SetAxes(LineChart lineChart, Chart chart, bool bindGridLines)
        {
            Stopwatch clo = new Stopwatch();
            Stopwatch clo1 = new Stopwatch();
            Stopwatch clo2 = new Stopwatch();
            Stopwatch clo3 = new Stopwatch();

            clo.Start();
            // Clears any axes still on this chart and swaps out matching field instances before
            // the picks below are made.
            DestroyChartAxis(lineChart, chart);
            clo.Stop();

            Axis xAxis;
            Axis yAxis;

            clo1.Start();
            // Range and Log X axes get OneWay bindings for minimum, maximum and tick interval from
            // the window's X axis properties; any other axis type falls to the category axis,
            // which gets only the grid line setting.
            if (lineChart.XAxisType == AxisType.Range)
            {
                lineChart.xLinearAxis.SetBinding(NumericAxis.MinimumProperty, new Binding("ChartVM.LineChartWindow.AxisProp.X.Min") { Source = lineChart, Mode = BindingMode.OneWay });
                lineChart.xLinearAxis.SetBinding(NumericAxis.MaximumProperty, new Binding("ChartVM.LineChartWindow.AxisProp.X.Max") { Source = lineChart, Mode = BindingMode.OneWay });

                lineChart.xLinearAxis.SetBinding(LinearAxis.IntervalProperty, new Binding("ChartVM.LineChartWindow.AxisProp.X.Tick") { Source = lineChart, Mode = BindingMode.OneWay });
                
                // Only the main chart binds grid lines; the second chart has them switched off so
                // the overlay does not draw a second set.
                if (bindGridLines)
                    lineChart.xLinearAxis.SetBinding(Axis.ShowGridLinesProperty, new Binding("ChartVM.LineChartWindow.AxisProp.X.ShowGridlines") { Source = lineChart, Mode = BindingMode.OneWay });
                else
                    lineChart.xLinearAxis.ShowGridLines = false;

                xAxis = lineChart.xLinearAxis;
            }
            else if (lineChart.XAxisType == AxisType.Log)
            {
                lineChart.xLogAxis.SetBinding(NumericAxis.MinimumProperty, new Binding("ChartVM.LineChartWindow.AxisProp.X.Min") { Source = lineChart, Mode = BindingMode.OneWay });
                lineChart.xLogAxis.SetBinding(NumericAxis.MaximumProperty, new Binding("ChartVM.LineChartWindow.AxisProp.X.Max") { Source = lineChart, Mode = BindingMode.OneWay });

                lineChart.xLogAxis.SetBinding(LinearAxis.IntervalProperty, new Binding("ChartVM.LineChartWindow.AxisProp.X.Tick") { Source = lineChart, Mode = BindingMode.OneWay });

                if (bindGridLines)
                    lineChart.xLogAxis.SetBinding(Axis.ShowGridLinesProperty, new Binding("ChartVM.LineChartWindow.AxisProp.X.ShowGridlines") { Source = lineChart, Mode = BindingMode.OneWay });
                else
                    lineChart.xLogAxis.ShowGridLines = false;

                xAxis = lineChart.xLogAxis;
            }
            else
            {
                Stopwatch clod = new Stopwatch();
                clod.Start();
              
                if (bindGridLines)
                    lineChart.xCatAxis.SetBinding(Axis.ShowGridLinesProperty, new Binding("ChartVM.LineChartWindow.AxisProp.X.ShowGridlines") { Source = lineChart, Mode = BindingMode.OneWay });
                else
                    lineChart.xCatAxis.ShowGridLines = false;
                 clod.Stop();
                xAxis = lineChart.xCatAxis;
            }
            // IsHorizontal is read once here to choose which size property ShowAxis drives. A
            // later change of IsHorizontal moves the axis through the bindings below, but this
            // size binding stays on the dimension chosen now.
            if (lineChart.ChartVM.IsHorizontal)
            {
                xAxis.SetBinding(FrameworkElement.WidthProperty, new Binding("ChartVM.WindowData.AxisProp.X.ShowAxis") { Source = lineChart, Converter = (IValueConverter)chart.FindResource("AxisConverterBoolToWidth") });
            }
            else
            {
                xAxis.SetBinding(FrameworkElement.HeightProperty, new Binding("ChartVM.WindowData.AxisProp.X.ShowAxis") { Source = lineChart, Converter = (IValueConverter)chart.FindResource("AxisConverterBoolToWidth") });
            }
            clo1.Stop();
            clo2.Start();
            // The Y axis is chosen the same way as X, from the window's Y axis properties.
            if (lineChart.YAxisType == AxisType.Range)
            {
                lineChart.yLinearAxis.SetBinding(NumericAxis.MinimumProperty, new Binding("ChartVM.LineChartWindow.AxisProp.Y.Min") { Source = lineChart, Mode = BindingMode.OneWay });
                lineChart.yLinearAxis.SetBinding(NumericAxis.MaximumProperty, new Binding("ChartVM.LineChartWindow.AxisProp.Y.Max") { Source = lineChart, Mode = BindingMode.OneWay });

                lineChart.yLinearAxis.SetBinding(LinearAxis.IntervalProperty, new Binding("ChartVM.LineChartWindow.AxisProp.Y.Tick") { Source = lineChart, Mode = BindingMode.OneWay });

                if (bindGridLines)
                    lineChart.yLinearAxis.SetBinding(Axis.ShowGridLinesProperty, new Binding("ChartVM.LineChartWindow.AxisProp.Y.ShowGridlines") { Source = lineChart, Mode = BindingMode.OneWay });
                else
                    lineChart.yLinearAxis.ShowGridLines = false;

                lineChart.yLinearAxis.SetBinding(FrameworkElement.WidthProperty, new Binding("ChartVM.WindowData.AxisProp.Y.ShowAxis") { Source = lineChart, Converter = (IValueConverter)chart.FindResource("AxisConverterBoolToWidth") });

                yAxis = lineChart.yLinearAxis;

            }
            else if (lineChart.YAxisType == AxisType.Log)
            {
                lineChart.yLogAxis.SetBinding(NumericAxis.MinimumProperty, new Binding("ChartVM.LineChartWindow.AxisProp.Y.Min") { Source = lineChart, Mode = BindingMode.OneWay });
                lineChart.yLogAxis.SetBinding(NumericAxis.MaximumProperty, new Binding("ChartVM.LineChartWindow.AxisProp.Y.Max") { Source = lineChart, Mode = BindingMode.OneWay });

                lineChart.yLogAxis.SetBinding(LinearAxis.IntervalProperty, new Binding("ChartVM.LineChartWindow.AxisProp.Y.Tick") { Source = lineChart, Mode = BindingMode.OneWay });

                if (bindGridLines)
                    lineChart.yLogAxis.SetBinding(Axis.ShowGridLinesProperty, new Binding("ChartVM.LineChartWindow.AxisProp.Y.ShowGridlines") { Source = lineChart, Mode = BindingMode.OneWay });
                else
                    lineChart.yLogAxis.ShowGridLines = false;

                lineChart.yLogAxis.SetBinding(FrameworkElement.HeightProperty, new Binding("ChartVM.WindowData.AxisProp.Y.ShowAxis") { Source = lineChart, Converter = (IValueConverter)chart.FindResource("AxisConverterBoolToWidth") });

                yAxis = lineChart.yLogAxis;

            }
            else
            {
                if (bindGridLines)
                    lineChart.yCatAxis.SetBinding(Axis.ShowGridLinesProperty, new Binding("ChartVM.LineChartWindow.AxisProp.Y.ShowGridlines") { Source = lineChart, Mode = BindingMode.OneWay });
                else
                    lineChart.yCatAxis.ShowGridLines = false;

                yAxis = lineChart.yCatAxis;
            }


            if (lineChart.ChartVM.IsHorizontal)
            {
                lineChart.yCatAxis.SetBinding(FrameworkElement.HeightProperty, new Binding("ChartVM.WindowData.AxisProp.Y.ShowAxis") { Source = lineChart, Converter = (IValueConverter)chart.FindResource("AxisConverterBoolToWidth") });

            }
            else
            {
                lineChart.yCatAxis.SetBinding(FrameworkElement.WidthProperty, new Binding("ChartVM.WindowData.AxisProp.Y.ShowAxis") { Source = lineChart, Converter = (IValueConverter)chart.FindResource("AxisConverterBoolToWidth") });

            }

            clo2.Stop();
            // The same IsHorizontal value goes through the converters with parameter true for X
            // and false for Y, so the two axes trade location and orientation when the chart turns
            // horizontal.
            xAxis.SetBinding(Axis.LocationProperty, new Binding("ChartVM.IsHorizontal") { Source = lineChart, Converter = (IValueConverter)new IsHorizontalAxisLocation(), ConverterParameter = true });
            xAxis.SetBinding(Axis.OrientationProperty, new Binding("ChartVM.IsHorizontal") { Source = lineChart, Converter = (IValueConverter)new IsHorizontalOrientation(), ConverterParameter = true });


            yAxis.SetBinding(Axis.LocationProperty, new Binding("ChartVM.IsHorizontal") { Source = lineChart, Converter = (IValueConverter)new IsHorizontalAxisLocation(), ConverterParameter = false });
            yAxis.SetBinding(Axis.OrientationProperty, new Binding("ChartVM.IsHorizontal") { Source = lineChart, Converter = (IValueConverter)new IsHorizontalOrientation(), ConverterParameter = false });


            clo3.Start();
            // X must be added before Y: GetSeries and ResetChart read the independent axis at
            // index 0 and the dependent axis at index 1.
            chart.Axes.Add(xAxis as IAxis);
            chart.Axes.Add(yAxis as IAxis);
            clo3.Stop();
        }

        /// <summary>
        /// Each of these overrides replaces only its own prefixed series and does nothing until the
        /// target chart exists.
        /// </summary>
        protected override void ResetMeasuredSeriesData()
        {
            if (MainChart != null)
                SetSeries(StaticChartInfo.MeasuredSeriesPrefix, MainChart, MeasuredSeriesData, false);
        }

        protected override void ResetTargetSeriesData()
        {
            if (MainChart != null)
                SetSeries(StaticChartInfo.TargetSeriesPrefix, MainChart, TargetSeriesData, false);
        }

        protected override void ResetInteractiveSeriesData()
        {
            if (SecondChart != null)
                SetSeries(StaticChartInfo.InteractiveSeriesPrefix, SecondChart, InteractiveSeriesData,true);
        }

        protected void SetSeries(string prefix, Chart chart, List<SeriesBindingInfo> newBindings, bool isInteractive)
        {
            List<ISeries> toTrim = new List<ISeries>();

            // A series belongs to the prefix when its Name up to the first underscore equals it;
            // series with other prefixes stay.
            foreach (ISeries series in chart.Series)
            {
                if (series is FrameworkElement)
                {
                    if ((series as FrameworkElement).Name.Split('_')[0] == prefix)
                        toTrim.Add(series);
                }
            }

            // Old series of this prefix are unbound and removed before the new ones are added, so
            // they do not stay next to their replacements.
            foreach (ISeries trimThis in toTrim)
            {
                UnBindSeries(trimThis);
                chart.Series.Remove(trimThis);
            }

            // ndx counts only series actually added: with three infos where the second yields no
            // binding, the names become P_0 and P_1 for prefix P. A display type with no series
            // also gets no index.
            int ndx = 0;

            // newBindings must be a list, since a null one cannot be iterated; an empty list just
            // removes the old series.
            foreach (SeriesBindingInfo info in newBindings)
            {
                Binding binding = Util.GetBinding(info);

                if (binding != null)
                {
                    ISeries series = GetSeries(info, chart, isInteractive);

                    // Name and Tag are what later lookups use: the prefix for trimming and for
                    // SetDurationForInteractive, the Tag for finding the SeriesBindingInfo of a
                    // point.
                    if (series is FrameworkElement)
                    {
                        (series as FrameworkElement).Name = string.Format("{0}_{1}", prefix, ndx);
                        (series as FrameworkElement).Tag = info;
                        ndx++;
                        chart.Series.Add(series);
                    }
                }
            }
        }

        /// <summary>
        /// Builds one series for the info's display type and ties it to the chart's axes by index,
        /// so SetAxes must have run on this chart. The dependent axis is cast to IRangeAxis, which
        /// needs a non-category Y axis. A display type without a case gives null, which SetSeries
        /// skips.
        /// </summary>
        protected ISeries GetSeries(SeriesBindingInfo seriesInfo, Chart chart, bool IsInteractive)
        {
            ISeries series = null;
            switch (seriesInfo.SeriesDisplayType)
            {
                case ChartStyle.COLUMN:
                    series = new ColumnSeries();
                    // Interactive and plain columns differ only in data point style.
                    if (IsInteractive)
                    {
                        (series as DataPointSeries).DataPointStyle = (Style)this.Resources["InteractiveColumnDataPointStyle"];
                    }
                    else
                    {
                        (series as DataPointSeries).DataPointStyle = (Style)this.Resources["ColumnDataPointStyle1"];
                    }
                    (series as ColumnSeries).IndependentAxis = chart.Axes[0];
                    (series as ColumnSeries).DependentRangeAxis = (IRangeAxis)chart.Axes[1];
                    break;
                case ChartStyle.LINE:
                    series = new LineSeries();

                    // New derived styles are built per series because the polyline stroke is bound
                    // to this series' own SeriesColorInfo; one shared style would give every line
                    // the same binding source.
                    Style normalDataPointStyle = new Style(typeof(LineDataPoint), (Style)this.Resources["NormalLineDataPoint"]);
                    Style normalSeriesStyle = new Style(typeof(LineSeries), (Style)this.Resources["PerfNormalLineSeriesStyle"]); 
                    Style normalPolyLineStyle = new Style(typeof(Polyline), (Style)this.Resources["NormalPolyLineSeries"]);

                    // TryFindResource returns null when the converter is missing, and the as-cast
                    // passes that null on instead of throwing.
                    Binding brushBind = new Binding("SeriesColorInfo") { Source = seriesInfo, Converter = Application.Current.TryFindResource("LineChartBrushSeriesConverter") as IValueConverter };
                    normalPolyLineStyle.Setters.Add(new Setter(Polyline.StrokeProperty, brushBind));  
                    normalSeriesStyle.Setters.Add(new Setter(LineSeries.PolylineStyleProperty, normalPolyLineStyle));

                    (series as DefinitionSeries).SeriesDefinitions[0].DataPointStyle = normalDataPointStyle;
                    (series as LineSeries).Style = normalSeriesStyle;

                    (series as LineSeries).IndependentAxis = chart.Axes[0];
                    (series as LineSeries).DependentRangeAxis = (IRangeAxis)chart.Axes[1];
                    break;
                case ChartStyle.INTERACTIVE_LINE:

                    series = new LineSeries();
                    (series as LineSeries).Style = (Style)this.Resources["InteractiveLineSeriesStyle"];
                    (series as DefinitionSeries).SeriesDefinitions[0].DataPointStyle = (Style)this.Resources["InteractiveLineDataPoint"];
                    (series as LineSeries).IndependentAxis = chart.Axes[0];
                    (series as LineSeries).DependentRangeAxis = (IRangeAxis)chart.Axes[1];
                    break;
                case ChartStyle.SCATTER:
                    series = new ScatterSeries();
                    if (IsInteractive)
                    {
                        (series as DefinitionSeries).SeriesDefinitions[0].DataPointStyle = (Style)this.Resources["InteractiveScatterStyle"];
                    }
                    else
                    {
                        (series as DefinitionSeries).SeriesDefinitions[0].DataPointStyle = (Style) this.Resources["ScatterStyle"];
                    }
                    (series as ScatterSeries).IndependentAxis = chart.Axes[0];
                    (series as ScatterSeries).DependentRangeAxis = (IRangeAxis)chart.Axes[1];
                    break;
                case ChartStyle.BAR:
                    series = new BarSeries();
                    (series as DataPointSeries).DataPointStyle = (Style)this.Resources["BarDataPointStyle1"];
                    (series as BarSeries).DependentRangeAxis = (IRangeAxis)chart.Axes[1];
                    (series as BarSeries).IndependentAxis = chart.Axes[0];

                    break;
            }

            // Definition series take item source, paths and transition time on their first series
            // definition; data point series such as columns and bars take them on the series
            // itself. Each call to Util.GetBinding gives the series its own binding.
            if (series != null)
            {
                if (series is DefinitionSeries)
                {
                    (series as DefinitionSeries).SeriesDefinitions[0].TransitionDuration = seriesInfo.TransitionDuration;
                    (series as DefinitionSeries).SeriesDefinitions[0].SetBinding(SeriesDefinition.ItemsSourceProperty, Util.GetBinding(seriesInfo));
                    (series as DefinitionSeries).SeriesDefinitions[0].DependentValuePath = seriesInfo.DependentPath;
                    (series as DefinitionSeries).SeriesDefinitions[0].IndependentValuePath = seriesInfo.IndependentPath;
                    (series as DefinitionSeries).SeriesDefinitions[0].TransitionDuration = seriesInfo.TransitionDuration;
                }


                if (series is DataPointSeries)
                {
                    (series as DataPointSeries).TransitionDuration = seriesInfo.TransitionDuration;
                    (series as DataPointSeries).SetBinding(DataPointSeries.ItemsSourceProperty, Util.GetBinding( seriesInfo));
                    (series as DataPointSeries).DependentValuePath = seriesInfo.DependentPath;
                    (series as DataPointSeries).IndependentValuePath = seriesInfo.IndependentPath;
                    (series as DataPointSeries).TransitionDuration = seriesInfo.TransitionDuration;
                }
            }

            return series;
        }

        #region Datapoint events


        /// <summary>
        /// Looks at the data point that templates the rectangle's parent grid. Only exact
        /// ColumnDataPoint or BarDataPoint types match, and a MeasureDataPoint context gives a
        /// brush from its PC_Red, PC_Green and PC_Blue values. Anything else yields gray with
        /// dataPoint null. The rectangle's parent must be a Grid with a templated parent.
        /// </summary>
        public static Brush GetBrushColorOnName(Rectangle rect, out MeasureDataPoint dataPoint)
        {
            dataPoint = null;
            if (typeof(ColumnDataPoint) == (rect.Parent as Grid).TemplatedParent.GetType())
            {
                ColumnDataPoint datapoint = (ColumnDataPoint)((Grid)rect.Parent).TemplatedParent;
                dataPoint = datapoint.DataContext as MeasureDataPoint;
            }
            else if(typeof(BarDataPoint) == (rect.Parent as Grid).TemplatedParent.GetType())
            {
                BarDataPoint datapoint = (BarDataPoint)((Grid)rect.Parent).TemplatedParent;
                dataPoint = datapoint.DataContext as MeasureDataPoint;
            }

            if (dataPoint!= null)
            {
                return new SolidColorBrush(Color.FromRgb(dataPoint.PC_Red, dataPoint.PC_Green, dataPoint.PC_Blue));
            }
            else
                return new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Gray);


        }

        /// <summary>
        /// Hovering shows a column's drag handle fully, leaving hides it, and releasing the button
        /// leaves it at 0.2 opacity.
        /// </summary>
        protected void InteractiveColumnRoot_MouseEnter(object sender, MouseEventArgs e)
        {
            Border root = (Border)sender;
            root.Opacity = 1.0;
        }

        protected void InteractiveColumnRoot_MouseLeave(object sender, MouseEventArgs e)
        {
            Border root = (Border)sender;
            root.Opacity = 0.0;
        }

        protected void InteractiveColumnRoot_MouseMove(object sender, MouseEventArgs e)
        {
            // Only while the left button is down: the pointer's height in the second chart's plot
            // area becomes a dependent value. Axis positions count from the bottom, so a pointer
            // at Y 50 in a 200 pixel high plot area maps to 150 pixels.
            if (Mouse.LeftButton == MouseButtonState.Pressed)
            {
                Border root = (Border)sender;
                Grid PlotArea = (Grid)(SecondChart.Template.FindName("PlotArea", SecondChart));

                Point p = e.GetPosition(PlotArea);
                double yAxisHit = p.Y;
                IRangeAxis yAxis = SecondChart.ActualAxes[1] as IRangeAxis;
                IComparable colHit = yAxis.GetValueAtPosition(new UnitValue(PlotArea.ActualHeight - yAxisHit, Unit.Pixels));


                ColumnDataPoint dataPoint = (ColumnDataPoint)root.TemplatedParent;
                // Setting DependentValue redraws the column as the pointer moves; the value is
                // reported only when the button is released.
                dataPoint.DependentValue = colHit;
            }
        }

        protected void InteractiveColumnRoot_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

            Border root = (Border)sender;
            // Capturing keeps move and up events coming even when the pointer leaves the handle.
            root.CaptureMouse();
            ColumnDataPoint colpoint = (ColumnDataPoint)root.TemplatedParent;
            // The tooltip shows the value at press time.
            colpoint.ToolTip = colpoint.DependentValue;

            // Finds the definition series that contains this point and keeps its Tag info until
            // the button is released.
            for (int i = 0; i < SecondChart.Series.Count; i++)
            {
                DefinitionSeries obj = SecondChart.Series[i] as DefinitionSeries;
                if (obj !=null)
                {
                    if (colpoint.IsDescendantOf(obj))
                    {
                        currentMovingBindingInfo = (obj.Tag as SeriesBindingInfo);
                        break;
                    }
                }
            }

            // Zero transition time on every definition series of the second chart makes the drag
            // follow the pointer without animation.
            foreach (ISeries series in SecondChart.Series)
            {
                if (series is DefinitionSeries)
                {
                    (series as DefinitionSeries).SeriesDefinitions[0].TransitionDuration = TimeSpan.FromMilliseconds(0); ;
                }
            }
        }


        protected void InteractiveColumnRoot_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Border root = (Border)sender;
            root.ReleaseMouseCapture();
            root.Opacity = 0.2;
            Grid PlotArea = (Grid)(SecondChart.Template.FindName("PlotArea", SecondChart));
            ColumnDataPoint colpoint = (ColumnDataPoint)root.TemplatedParent;

            double dblVal = 0.0;
            // A value that Convert cannot turn into a double is reported as 0.0.
            try
            {
                dblVal = Convert.ToDouble(colpoint.DependentValue);
            }
            catch
            {
            }

            string bindName = "";
            // Clearing the stored info means a release without a matching press reports an empty
            // path.
            if (currentMovingBindingInfo != null)
            {
                bindName = currentMovingBindingInfo.DependentPath;
                currentMovingBindingInfo = null;
            }

            // Reports value, category, data context and the dependent path of the dragged series
            // to ValueChangedEvent listeners.
            RaiseEvent(new ValueChangedEventArgs(BaseChart.ValueChangedEvent, dblVal, colpoint.IndependentValue, colpoint.DataContext as MeasureDataPoint, bindName));
            SecondChart.InvalidateVisual();
        }

        protected void InteractiveRect_Loaded(object sender, RoutedEventArgs e)
        {
            Border root = (Border)sender;
            Grid PlotArea = (Grid)(SecondChart.Template.FindName("PlotArea", SecondChart));

            ColumnDataPoint colpoint = (ColumnDataPoint)root.TemplatedParent;
  
            // A handle stays hidden unless its MeasureDataPoint is listed in FilteredPoints of the
            // series that contains it; a null or empty FilteredPoints hides every handle of that
            // series. Hidden still keeps the handle's layout space.
            Visibility isVisibile = Visibility.Hidden;
            for (int i = 0; i < SecondChart.Series.Count; i++)
            {
                FrameworkElement obj = SecondChart.Series[i] as FrameworkElement;
                if (obj != null)
                {
                    if (obj.IsAncestorOf(colpoint))
                    {
                        SeriesBindingInfo BindInfo = obj.Tag as SeriesBindingInfo;

                        if (BindInfo != null && BindInfo.FilteredPoints != null && BindInfo.FilteredPoints.Count() > 0)
                        {
                            if (BindInfo.FilteredPoints.Contains(colpoint.DataContext as MeasureDataPoint))
                            {
                                isVisibile = Visibility.Visible;
                                break;
                            }
                        }
                    }
                }
            }
            root.Visibility = isVisibile;
        }

        protected void InteractiveLinePoint_Loaded(object sender, RoutedEventArgs e)
        {
        }


        private void PlotArea_Loaded(object sender, RoutedEventArgs e)
        {
            // Template parts hand their grid to the matching property; a sender that is not a Grid
            // sets null.
            Grid g = sender as Grid;
            MainChartPlotArea = g;
        }

        private void PlotAreaForeground_Loaded(object sender, RoutedEventArgs e)
        {
            Grid g = sender as Grid;
            MainChartPlotAreaForeground = g;
        }

        /// <summary>
        /// Fills the point's first ellipse from the SeriesColorInfo of the series that contains it,
        /// chosen per data point and display type; points with no such series or no color info stay
        /// yellow.
        /// </summary>
        private void ScatterDataPointLoaded(object sender, RoutedEventArgs e)
        {
            Grid root = (Grid)sender;

            ScatterDataPoint datapoint = (ScatterDataPoint)root.TemplatedParent;

            MeasureDataPoint mdp = datapoint.DataContext as MeasureDataPoint;
            Brush scatterBrush = new SolidColorBrush(Colors.Yellow);

            // Points not inside MainChart are looked up in SecondChart.
            Chart seriesChart = root.IsDescendantOf(MainChart) ? MainChart : SecondChart;

            for (int i = 0; i < seriesChart.Series.Count; i++)
            {
                FrameworkElement obj = seriesChart.Series[i] as FrameworkElement;
                if (obj != null)
                {
                    if (datapoint.IsDescendantOf(obj) && obj.Tag is SeriesBindingInfo)
                    {
                        SeriesBindingInfo BindInfo = obj.Tag as SeriesBindingInfo;
                        if (BindInfo.SeriesColorInfo != null)
                        {
                            IBrushInfo brushinfo = BindInfo.SeriesColorInfo.GetBrush(mdp, BindInfo.SeriesDisplayType);
                            scatterBrush = Util.GetBrush(brushinfo);
                        }
                        break;
                    }
                }
            }

            // The first child must be an Ellipse when there is one; an empty grid is left as it
            // is.
            if (root.Children.Count > 0)
            {
                ((Ellipse)root.Children[0]).Fill = scatterBrush;
            }
        }

        private void InteractiveScatterPointLoaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Hides the cursor and drops animation on interactive scatter series while the point is
        /// held; DataPoint_MouseUp restores both.
        /// </summary>
        private void DataPoint_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Grid root = (Grid)sender;
            root.CaptureMouse();

            Mouse.SetCursor(Cursors.None);
            SetDurationForInteractive(0);
        }

        /// <summary>
        /// ms is in milliseconds; only scatter series on MainChart whose Name prefix is Interactive
        /// get the new transition time.
        /// </summary>
        private void SetDurationForInteractive(int ms)
        {
            TimeSpan timeSpan = TimeSpan.FromMilliseconds(ms);

            foreach (ISeries series in MainChart.Series)
            {
                if (series is ScatterSeries)
                {
                    if (((series as ScatterSeries) as FrameworkElement).Name.Split('_')[0] == "Interactive")
                    {
                        (series as ScatterSeries).TransitionDuration = timeSpan;
                    }
                }
            }
        }

        private void DataPoint_MouseEnter(object sender, MouseEventArgs e)
        {
            Grid root = (Grid)sender;
            // Points show at 0.7 opacity under the pointer and 0.3 otherwise.
            root.Opacity = 0.7;
        }

        private void DataPoint_MouseLeave(object sender, MouseEventArgs e)
        {
            Grid root = (Grid)sender;
            root.Opacity = 0.3;
        }
        private void DataPoint_MouseUp(object sender, MouseButtonEventArgs e)
        {
            Grid root = (Grid)sender;

            if (movingPoint)
            {
                movingPoint = false;
            }
            root.ReleaseMouseCapture();

            Mouse.SetCursor(Cursors.Arrow);
            // Restores the shared transition time from StaticChartInfo after the drag.
            SetDurationForInteractive(StaticChartInfo.ChartDataTrasitionTimeMS);
        }

        private void GetXYFromMouseEvent(MouseEventArgs e, Canvas parent, out IComparable yAxisHit, out IComparable xAxisHit)
        {
            // Maps a pointer position relative to parent to axis values, Y from the first of
            // MainChart's actual axes and X from the second; both must be range axes.
            if (parent == null)
            {
                throw new ArgumentNullException("Parent can not be null");
            }
            if (e == null)
            {
                throw new ArgumentNullException("e can not be null");
            }
            // Determine the location on the Y-Axis
            double yAxisValueInPixel = e.GetPosition(parent).Y;
            IRangeAxis yAxis = MainChart.ActualAxes[0] as IRangeAxis;
            // Y is flipped because axis positions count up from the bottom of parent.
            yAxisHit = yAxis.GetValueAtPosition(new UnitValue(parent.ActualHeight - yAxisValueInPixel, Unit.Pixels));

            // Determine the location on the X-Axis
            double xAxisValueInPixel = e.GetPosition(parent).X;
            IRangeAxis xAxis = MainChart.ActualAxes[1] as IRangeAxis;
            xAxisHit = xAxis.GetValueAtPosition(new UnitValue(xAxisValueInPixel, Unit.Pixels));
        }

        private void DataPoint_MouseMove(object sender, MouseEventArgs e)
        {
            Grid root = (Grid)sender;

            // While dragging, maps the pointer in the second chart's plot area to a Y value on
            // axis 1 and an X value on axis 0, with Y measured from the bottom.
            if (Mouse.LeftButton == MouseButtonState.Pressed)
            {
                ScatterDataPoint datapoint = (ScatterDataPoint)root.TemplatedParent;
                Canvas parent = (Canvas)datapoint.Parent;
                Grid PlotArea = (Grid)(SecondChart.Template.FindName("PlotArea", SecondChart));

                double yAxisValueInPixel = e.GetPosition(PlotArea).Y;
                IRangeAxis yAxis = SecondChart.ActualAxes[1] as IRangeAxis;
                IComparable yAxisHit = yAxis.GetValueAtPosition(new UnitValue(PlotArea.ActualHeight - yAxisValueInPixel, Unit.Pixels));

                // Determine the location on the X-Axis
                double xAxisValueInPixel = e.GetPosition(PlotArea).X;
                IRangeAxis xAxis = SecondChart.ActualAxes[0] as IRangeAxis;
                IComparable xAxisHit = xAxis.GetValueAtPosition(new UnitValue(xAxisValueInPixel, Unit.Pixels));

                // The unboxing casts need both axes to return boxed double values; the raw data
                // context is passed on with an empty path.
                RaiseEvent(new ValueChangedEventArgs(BaseChart.ValueChangedEvent, (double)yAxisHit, (double)xAxisHit, datapoint.DataContext, ""));
            }
        }

        /*---------------------------*/
        /* Private Helper Methods
        /*---------------------------*/


        // updating the data context for the BaseLineChartWindow is just
        // going to require the update of the ChartVM
        private void UpdateDataContext(object sender, DependencyPropertyChangedEventArgs e)
        {
            // A data context that is not a BaseLineChartWindow detaches the view model, and the
            // ChartVM setter then clears both charts.
            BaseLineChartWindow newDataContext = e.NewValue as BaseLineChartWindow;
            BaseLineChartWindow oldDataContext = e.OldValue as BaseLineChartWindow;

            if (newDataContext != null)
                ChartVM = newDataContext.LineChartVM;
            else
                ChartVM = null;
        }

        #endregion
    }
}
