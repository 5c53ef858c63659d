/*
 * Shows target, measured and interactive point sets as scatter series on a CIE chart, rebuilding
 * the series for a set whenever its binding list from the view model is reset. The view model is
 * attached through ChartVM, whose setter moves the background-request subscription from the old
 * model to the new one. Background redraws are sized from the plot area, marshalled to the UI
 * thread, and deferred by a timer while the plot area keeps resizing. Interactive points can be
 * dragged: mouse down captures the point, move repositions it from the cursor through the axes,
 * and mouse up raises ValueChangedEvent with the final axis values. Axis ranges arrive through two
 * dependency properties whose callbacks set minimum and maximum in an order chosen from the
 * current bounds.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls.DataVisualization;
using System.Windows.Controls.DataVisualization.Charting;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Timers;
using Cal.CalIO;
using CalMAN_Workflow;
using System.Windows.Markup;
using System.Windows.Input;
using System.Diagnostics;
using System.Windows.Threading;

namespace CalUI
{
    /// <summary>Implementing CIE Chart.</summary>
    public partial class CIE_Chart : BaseChart
    {


        // Debug Stopwatch that can be used in testing
        public static readonly Stopwatch SetSeries = new Stopwatch();

        /// <summary>
        /// Guards swapping the view model, its event subscription and background drawing. Monitor
        /// locks are re-entrant, so RemoveChartVM and SetupChartVM can lock again while the ChartVM
        /// setter already holds it.
        /// </summary>
        private readonly System.Object SyncRoot = new System.Object();

        /// <summary>
        /// Changes are pushed into AxisX by UpdateX_AxisValues; the Y property below does the same
        /// for AxisY.
        /// </summary>
        public static readonly DependencyProperty XMinMaxPairProperty = DependencyProperty.Register("XMinMaxPair", typeof(RangeAxisMinMaxPair), typeof(CIE_Chart), new PropertyMetadata(UpdateX_AxisValues));
        public static readonly DependencyProperty YMinMaxPairProperty = DependencyProperty.Register("YMinMaxPair", typeof(RangeAxisMinMaxPair), typeof(CIE_Chart), new PropertyMetadata(UpdateY_AxisValues));

        /// <summary>
        /// Set only by a mouse move with the left button down, so a click without dragging raises
        /// no value change on mouse up.
        /// </summary>
        private bool movingPoint;
        /// <summary>
        /// Debounce timer for background redraws, started by PlotArea_SizeChanged. A
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, which is why SetBackground
        /// checks dispatcher access.
        /// </summary>
        System.Timers.Timer resizeTimer = new System.Timers.Timer(500) { Enabled = false };
        private CIEChartVM _ChartVM;

        public CIE_Chart()
        {
            // Needed to lay out control's XAML.
            this.InitializeComponent();

            // Source is this control and the path runs through ChartVM, so these three bindings
            // re-resolve when the setter raises its change notification for ChartVM.
            Binding TargetSeriesBinding = new Binding("ChartVM.TargetBindings") { Source = this };
            BindingOperations.SetBinding(this, TargetSeriesDataProperty, TargetSeriesBinding);

            Binding MeasuredSeriesBinding = new Binding("ChartVM.MeasuredBindings") { Source = this };
            BindingOperations.SetBinding(this, MeasuredSeriesDataProperty, MeasuredSeriesBinding);

            Binding InteractiveSeriesBinding = new Binding("ChartVM.InteractiveBindings") { Source = this };
            BindingOperations.SetBinding(this, InteractiveSeriesDataProperty, InteractiveSeriesBinding);

            // I wasn't able to find a better way to bind a linear axis minimum or maxiumum values. This does work.
            BindingOperations.SetBinding(this, XMinMaxPairProperty, new Binding("AxisProp.X.MinMaxPair"));
            // These two bindings have no Source, so they resolve against this control's
            // DataContext rather than the ChartVM property.
            BindingOperations.SetBinding(this, YMinMaxPairProperty, new Binding("AxisProp.Y.MinMaxPair"));

            resizeTimer.Elapsed += resizeTimer_Elapsed;
        }

        public CIEChartVM ChartVM
        {
            get { return _ChartVM; }
            set
            {
                // The outer check skips the lock when nothing changes; the inner one repeats it
                // under the lock so two racing setters cannot both swap.
                if (_ChartVM != value)
                {
                    lock (SyncRoot)
                    {
                        if (_ChartVM != value)
                        {
                            // Runs while _ChartVM still holds the old model, so its
                            // NewBackgroundRequest handler is detached before the reference is
                            // replaced.
                            RemoveChartVM();
                            _ChartVM = value;
                            SetupChartVM();
                        }
                    }
                    OnPropertyChanged("ChartVM");
                }
            }
        }

        private void RemoveChartVM()
        {
            lock (SyncRoot)
            {
                if (ChartVM != null)
                {
                    ChartVM.NewBackgroundRequest -= ChartVM_BackgroundRequest;
                }
            }
        }

        private void SetupChartVM()
        {
            lock (SyncRoot)
            {
                if (ChartVM != null)
                    ChartVM.NewBackgroundRequest += ChartVM_BackgroundRequest;
            }
        }

        /// <summary>
        /// Redraw requests from the view model may come from any thread; SetBackground marshals to
        /// the dispatcher.
        /// </summary>
        private void ChartVM_BackgroundRequest(object sender, EventArgs e)
        {
            this.SetBackground();
        }

        /// <summary>
        /// Each reset hook pairs its data with a name prefix and style; the prefix is how later
        /// code finds that set's series again.
        /// </summary>
        protected override void ResetTargetSeriesData()
        {
            this.SetScatterSeries("Target", TargetSeriesData, (Style)Resources["TargetStyle"]);
        }

        protected override void ResetMeasuredSeriesData()
        {
            this.SetScatterSeries("Measured", MeasuredSeriesData, (Style)Resources["MeasuredStyle"]);
        }

        protected override void ResetInteractiveSeriesData()
        {
            this.SetScatterSeries("Interactive", InteractiveSeriesData, (Style)Resources["UserInteractiveStyle"]);
        }

        /// <summary>
        /// Replaces every scatter series whose name before the first underscore equals prefix with
        /// one new series per binding info, named prefix_0, prefix_1 and so on. For example, with
        /// prefix "Target" and three infos the chart gets Target_0 to Target_2; a later call with
        /// one info removes all three and adds only Target_0. An empty list just removes the set.
        /// </summary>
        private void SetScatterSeries(string prefix, List<SeriesBindingInfo> newBindings, Style seriesStyle)
        {
            // The stopwatch is static and never reset, so it accumulates time across every call
            // and every chart instance.
            SetSeries.Start();

            // Get the legacy target series
            List<ScatterSeries> removedSeries = new List<ScatterSeries>();
            // Matches are collected first because removing from Series while enumerating it would
            // invalidate the enumerator.
            foreach (ISeries isLegacy in this.MainChart.Series)
            {
                if (isLegacy is ScatterSeries)
                    if ((isLegacy as ScatterSeries).Name.Split('_')[0] == prefix)
                        removedSeries.Add(isLegacy as ScatterSeries);
            }

            // Remove the target series from the view
            foreach (ScatterSeries currSeries in removedSeries)
            {
                currSeries.Tag = "removed_" + prefix;
                // Assigning an empty list replaces the binding with a local value, and ClearValue
                // then drops that value, so the removed series no longer refers to view-model
                // data.
                currSeries.ItemsSource = new List<MeasureDataPoint>();
                currSeries.ClearValue(ScatterSeries.ItemsSourceProperty);
                currSeries.DependentValuePath = "";
                currSeries.IndependentValuePath = "";
                this.MainChart.Series.Remove(currSeries);
            }

            // Fill the view with new data series
            ScatterSeries newSeries;
            // The counter starts at zero on each call, so names restart with every rebuild.
            int i = 0;

            foreach (SeriesBindingInfo currInfo in newBindings)
            {
                newSeries = new ScatterSeries();
                newSeries.DataPointStyle = seriesStyle;
                newSeries.SetBinding(DataPointSeries.ItemsSourceProperty, Util.GetBinding(currInfo));
                newSeries.DependentValuePath = currInfo.DependentPath;
                newSeries.IndependentValuePath = currInfo.IndependentPath;
                // All series share the chart's AxisX and AxisY, so one UpdateAxis call rescales
                // every set.
                newSeries.DependentRangeAxis = AxisY;
                newSeries.IndependentAxis = AxisX;
                newSeries.Name = prefix + "_" + i;
                newSeries.TransitionDuration = currInfo.TransitionDuration;
                i++;
                this.MainChart.Series.Add(newSeries);
            }
            SetSeries.Stop();
        }

        private void MainChart_Loaded(object sender, RoutedEventArgs e)
        {
            SetBackground();
        }
        /// <summary>
        /// Re-queues itself on the UI thread when called from the resize timer or a view-model
        /// event, since template lookup and ActualWidth/ActualHeight need that thread.
        /// </summary>
        private void SetBackground()
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.BeginInvoke((System.Action)SetBackground);
                return;
            }
            //Create a template from what is defined in the XAML
            ControlTemplate myControlTemplate = (ControlTemplate)Resources["ChartControlTemplate1"];

                // Looks up the PlotArea element in the instance of this template applied to
                // MainChart.
                Grid PlotArea = (Grid)myControlTemplate.FindName("PlotArea", MainChart);

            // Nothing is drawn until a view model is attached and the plot area exists.
            if (PlotArea != null && this.ChartVM != null)
            {
                if (PlotArea.Dispatcher.CheckAccess())
                {
                    DoBackgroundRequest(PlotArea);
                }
                else
                {
                    PlotArea.Dispatcher.BeginInvoke(
                        (System.Action)delegate ()
                        {
                            DoBackgroundRequest(PlotArea);
                        }
                    );
                }
            }
        }

        private void DoBackgroundRequest(Grid PlotArea)
        {
            lock (SyncRoot)
            {
                if (ChartVM != null && this.ChartVM.WindowData.CIEBackground.EffectiveCheck)
                {
                    // The larger plot dimension is floored to an integer size. For example, a
                    // 412.6 by 380 plot area gives a background size of 412.
                    double size = Math.Max(PlotArea.ActualHeight, PlotArea.ActualWidth);

                    ChartVM.CurrentBackgroundSize = (int)Math.Floor(size);
                    // Only runs when the view model's CIE background option is in effect, and the
                    // size is stored before drawing.
                    ChartVM.DrawBackground();
                }
            }
        }

        /// <summary>
        /// Capturing keeps move and up events coming while the cursor leaves the small point; a
        /// zero transition makes the dragged point follow the cursor without animation.
        /// </summary>
        private void DataPoint_MouseDown(object sender, MouseButtonEventArgs e)
        {
            System.Windows.Controls.Grid grid = (System.Windows.Controls.Grid)sender;
            grid.CaptureMouse();
            System.Windows.Input.Mouse.SetCursor(System.Windows.Input.Cursors.None);
            this.SetDurationForInteractive(0);
        }

        /// <summary>
        /// Only series whose name prefix is "Interactive" change; target and measured series keep
        /// their durations.
        /// </summary>
        private void SetDurationForInteractive(int ms)
        {
            var ts = TimeSpan.FromMilliseconds(ms);
            foreach (ISeries currSeries in this.MainChart.Series)
            {
                if (currSeries is ScatterSeries)
                    if ((currSeries as ScatterSeries).Name.Split('_')[0] == "Interactive")
                        (currSeries as ScatterSeries).TransitionDuration = ts;
            }
        }

        private void DataPoint_MouseUp(object sender, MouseButtonEventArgs e)
        {
            System.Windows.Controls.Grid dataPoint = (System.Windows.Controls.Grid)sender;

            if (movingPoint)
            {
                movingPoint = false;
                // The point visual is a Grid inside a ScatterDataPoint's template, and that point
                // sits on the series canvas, which supplies the coordinate frame for hit
                // conversion.
                ScatterDataPoint point = (ScatterDataPoint)dataPoint.TemplatedParent;
                Canvas canvas = (Canvas)point.Parent;
                if (canvas != null && e != null)
                {
                    IComparable yAxisHit;
                    IComparable xAxisHit;
                    GetXYFromMouseEvent(e, canvas, out yAxisHit, out xAxisHit);
                    MeasureDataPoint mdp = point.DataContext as MeasureDataPoint;
                    // The event carries the cursor position converted to axis values along with
                    // the dragged point's data item.
                    this.RaiseEvent(new ValueChangedEventArgs(ValueChangedEvent, (double)xAxisHit, (double)yAxisHit, mdp, ""));
                }
            }
            // Capture release and the normal transition time are restored even when no drag
            // happened.
            dataPoint.ReleaseMouseCapture();
            System.Windows.Input.Mouse.SetCursor(System.Windows.Input.Cursors.Arrow);
            this.SetDurationForInteractive(StaticChartInfo.ChartDataTrasitionTimeMS);
        }

        /// <summary>
        /// Converts the cursor position on the canvas to axis values, taking ActualAxes[0] as Y and
        /// ActualAxes[1] as X. Pixel Y grows downward while axis values grow upward, so Y is
        /// measured from the bottom: on a 300 pixel high canvas a cursor at Y 50 becomes 250 pixels
        /// from the bottom.
        /// </summary>
        private void GetXYFromMouseEvent(MouseEventArgs e, Canvas parent, out IComparable yAxisHit, out IComparable xAxisHit)
        {
            if (parent == null)
                throw new ArgumentNullException("Parent can not be null");
            if (e == null)
                throw new ArgumentNullException("e can not be null");

            double mouseY;
            IRangeAxis yAxis;
            double mouseX;
            IRangeAxis xAxis;

            mouseY = e.GetPosition(parent).Y;
            yAxis = (IRangeAxis)MainChart.ActualAxes[0];
            yAxisHit = yAxis.GetValueAtPosition(new UnitValue(parent.ActualHeight - mouseY, Unit.Pixels));

            mouseX = e.GetPosition(parent).X;
            xAxis = (IRangeAxis)MainChart.ActualAxes[1];
            xAxisHit = xAxis.GetValueAtPosition(new UnitValue(mouseX, Unit.Pixels));
        }

        private void DataPoint_MouseMove(object sender, MouseEventArgs e)
        {
            // Moves without the left button held are ignored, so hovering does not move points.
            if (System.Windows.Input.Mouse.LeftButton == MouseButtonState.Pressed)
            {
                System.Windows.Controls.Grid dataPoint = (System.Windows.Controls.Grid)sender;
                dataPoint.CaptureMouse();
                System.Windows.Input.Mouse.SetCursor(System.Windows.Input.Cursors.None);
                // If we're actually dragging, set the flag
                movingPoint = true;

                // Create a temporary template to find the plotarea. This is faster than iterating.
                ControlTemplate myControlTemplate = (ControlTemplate)Resources["ChartControlTemplate1"];

                Grid PlotArea = (Grid)myControlTemplate.FindName("PlotArea", MainChart);

                ScatterDataPoint point = (ScatterDataPoint)dataPoint.TemplatedParent;
                Canvas canvas = (Canvas)point.Parent;
                if (canvas != null && e != null)
                {
                    IComparable yAxisHit;
                    IComparable xAxisHit;
                    GetXYFromMouseEvent(e, canvas, out yAxisHit, out xAxisHit);
                    // Moves the displayed point to the cursor; the new values are reported only
                    // once, on mouse up.
                    point.DependentValue = yAxisHit;
                    point.IndependentValue = xAxisHit;
                }
            }
        }

        /// <summary>
        /// Each size change restarts the 500 ms countdown. For example, changes every 100 ms for
        /// two seconds produce a single redraw about 500 ms after the last one.
        /// </summary>
        private void PlotArea_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Resize can happen a lot while window is being resized.
            // Use timer to delay re-draw til resizing finished
            resizeTimer.Stop ();
            resizeTimer.Start ();
        }

        private void resizeTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Stopped first because the timer auto-resets by default and would otherwise redraw
            // every 500 ms.
            resizeTimer.Stop();
            SetBackground();
            return;
        }

        /// <summary>
        /// Hover raises the point's opacity from its resting 0.3 to 0.7.
        /// </summary>
        private void DataPoint_MouseEnter(object sender, MouseEventArgs e)
        {
            Grid g = sender as Grid;
            g.Opacity = 0.7;
        }

        private void DataPoint_MouseLeave(object sender, MouseEventArgs e)
        {
            Grid g = sender as Grid;
            g.Opacity = 0.3;
        }

        private void InteractiveScatterPointLoaded(object sender, RoutedEventArgs e)
        {
            // Currently no customization is done here, because this accounts for a significant amount of rendering time
            // in the CIEWindow.
        }

        /// <summary>
        /// Outlines a target point in black when its data is gray and in white otherwise; the first
        /// child of the template's Grid must be a Border.
        /// </summary>
        private void CIETargetLoaded(object sender, RoutedEventArgs e)
        {
            Grid pieChartGrid = (Grid)sender;

            ScatterDataPoint pieChartPointData = (ScatterDataPoint)pieChartGrid.TemplatedParent;
            MeasureDataPoint pieChartData = (MeasureDataPoint)pieChartPointData.DataContext;
            Border pieChartEllipse;
            if (pieChartGrid.Children.Count > 0)
                pieChartEllipse = (Border)pieChartGrid.Children[0];
            else
                return;
            if (pieChartData != null)
            {
                if (pieChartData.IsGray)
                    pieChartEllipse.BorderBrush = new SolidColorBrush(System.Windows.Media.Colors.Black);
                else
                    pieChartEllipse.BorderBrush = new SolidColorBrush(System.Windows.Media.Colors.White);

            }
        }

        /// <summary>
        /// Fills the point's first child, which must be an Ellipse, with the data item's own RGB
        /// colour.
        /// </summary>
        private void CIEDataPointLoaded(object sender, RoutedEventArgs e)
        {
            Grid gray_grid = (Grid)sender;
            ScatterDataPoint pieChartPointData = (ScatterDataPoint)gray_grid.TemplatedParent;
            MeasureDataPoint pieChartData = (MeasureDataPoint)pieChartPointData.DataContext;

            if (pieChartData != null)
            {
                Ellipse pieChartEllipse;
                if (gray_grid.Children.Count > 0)
                    pieChartEllipse = (Ellipse)gray_grid.Children[0];
                else
                    return;
                pieChartEllipse.Fill = new SolidColorBrush(System.Windows.Media.Color.FromRgb(pieChartData.PC_Red,
                    pieChartData.PC_Green, pieChartData.PC_Blue));
            }
        }

        /// <summary>
        /// A CIE_ChartWindow data context supplies the view model and grid-line switches and
        /// triggers a redraw; any other value resets both axes to -1000..1000 and detaches the view
        /// model.
        /// </summary>
        private void UpdateDataContext(object sender, DependencyPropertyChangedEventArgs e)
        {
            CIE_ChartWindow ws = e.NewValue as CIE_ChartWindow;
            CIE_ChartWindow odlws = e.OldValue as CIE_ChartWindow;

            if (ws != null)
            {
                this.ChartVM = ws.GamutChartVM;
                // No Source is set, so these bindings resolve against each axis's inherited
                // DataContext, which is the new window data.
                Binding HV_Axis = new Binding("GridLines.EffectiveCheck");
                BindingOperations.SetBinding(this.AxisX, DisplayAxis.ShowGridLinesProperty, HV_Axis);
                Binding TargetGridBinding = new Binding("GridLines.EffectiveCheck");
                BindingOperations.SetBinding(this.AxisY, DisplayAxis.ShowGridLinesProperty, TargetGridBinding);
                this.SetBackground();
            }
            else
            {
                // The Xaml editor forces a reset of things since it considers this an empty chart. Just catch the
                // axis gridline properties and force every thing back.
                bool ygrid = this.AxisY.ShowGridLines;
                bool xgrid = this.AxisX.ShowGridLines;
                this.AxisY.ShowGridLines = ygrid;
                this.AxisX.ShowGridLines = xgrid;
                // Ranges are assigned directly here rather than through UpdateAxis.
                this.AxisY.Minimum = -1000;
                this.AxisY.Maximum = 1000;
                this.AxisX.Minimum = -1000;
                this.AxisX.Maximum = 1000;
                this.ChartVM = null;
            }

        }

        public RangeAxisMinMaxPair XMinMaxPair
        {
            get { return (RangeAxisMinMaxPair)this.GetValue(XMinMaxPairProperty); }
            set { this.SetValue(XMinMaxPairProperty, value); }
        }

        public RangeAxisMinMaxPair YMinMaxPair
        {
            get { return (RangeAxisMinMaxPair)this.GetValue(YMinMaxPairProperty); }
            set { this.SetValue(YMinMaxPairProperty, value); }
        }

        /// <summary>
        /// Both callbacks ignore owners that are not a CIE_Chart and pass the new pair's bounds to
        /// UpdateAxis.
        /// </summary>
        private static void UpdateY_AxisValues(DependencyObject propertyOwner, DependencyPropertyChangedEventArgs e)
        {
            CIE_Chart chart = propertyOwner as CIE_Chart;
            RangeAxisMinMaxPair newMinMax = (RangeAxisMinMaxPair)e.NewValue;
            if (chart != null)
            {
                UpdateAxis(chart.AxisY, newMinMax.Min, newMinMax.Max);
            }
        }

        private static void UpdateX_AxisValues(DependencyObject propertyOwner, DependencyPropertyChangedEventArgs e)
        {
            CIE_Chart chart = propertyOwner as CIE_Chart;
            RangeAxisMinMaxPair newMinMax = (RangeAxisMinMaxPair)e.NewValue;
            if (chart != null)
            {
                UpdateAxis(chart.AxisX, newMinMax.Min, newMinMax.Max);
            }
        }

        // Updating the Minimum and Maximum of an axis needs to be done in a very specific way. If the minimum is set
        // to the new value directly after setting the maximum, or the other way around, one of the values is not recalculated.
        // Instead of the behavior:
        //      create new axis item with old values.
        //      modify one value
        //      modify other value,  causes the first value to not be updated.
        // This method will include a check to allow resizing both together.

        private static void UpdateAxis(LinearAxis axis, double? min, double? max)
        {
            // Sets maximum first when the new minimum is not below the current maximum, or, if
            // that cannot be checked, when the new maximum is above the current minimum. For
            // example, moving 0..1 to 2..3 sets maximum 3 before minimum 2; moving 0..1 to -3..-2
            // sets minimum -3 first, giving -3..1 before maximum -2. Either way the intermediate
            // range keeps minimum below maximum.
            bool resizeMaxFirst = false;
            if (axis.Maximum != null && min != null)
            {
                resizeMaxFirst = !(min < axis.Maximum);
            }
            else if (axis.Minimum != null && max != null)
            {
                resizeMaxFirst = max > axis.Minimum;
            }
            // If either bound is null the axis is left unchanged.
            if (min != null && max != null)
            {
                if (resizeMaxFirst == false)
                {
                    axis.Minimum = (double)min;
                    axis.Maximum = (double)max;
                }
                else
                {
                    axis.Maximum = (double)max;
                    axis.Minimum = (double)min;
                }
            }
        }
    }
}
