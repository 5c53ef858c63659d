/*
 * Draws a straight line across a LineChart's plot area at a fixed data value. The line follows the
 * chart's dependent axis range, its orientation and its plot area grid through bindings. Those
 * bindings feed dependency properties whose change callbacks, together with the grid's SizeChanged
 * event, call RedrawLine. RedrawLine replaces the Polyline tagged with this instance. When
 * PlotArea changes, the SizeChanged subscription and the drawn line move from the old grid to the
 * new one. RemoveFromChart detaches the line and drops the bindings.
 */
using System.Windows;
using System.Windows.Controls.DataVisualization.Charting;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Collections.Generic;
using System.Windows.Controls;

namespace CalUI
{
    public class TrendLine : System.Windows.FrameworkElement
    {
        private LineChart CurrentChartControl;

        /// <summary>
        /// Bindings are set before LineValue and LineColor, and each setter redraws. The first
        /// redraw therefore uses the transparent default color, and the second applies the real
        /// color.
        /// </summary>
        public TrendLine(LineChart lineChart, double lineValue, System.Windows.Media.Color lineColor)
        {
            this.CurrentChartControl = lineChart;
            this.SetBindings(CurrentChartControl);
            this.LineValue = lineValue;
            this.LineColor = lineColor;
        }

        #region Dependency property
        /// <summary>
        /// Only a PlotArea change rewires the event subscription. The axis and orientation
        /// properties just trigger a redraw.
        /// </summary>
        public static DependencyProperty PlotAreaProperty = DependencyProperty.Register("PlotArea", typeof(Grid), typeof(TrendLine), new PropertyMetadata(ChartChanged));
        public static DependencyProperty AxisMinimumProperty = DependencyProperty.Register("AxisMinimum", typeof(double), typeof(TrendLine), new PropertyMetadata(TrendLineDepPropChanged));
        public static DependencyProperty AxisMaximumProperty = DependencyProperty.Register("AxisMaximum", typeof(double), typeof(TrendLine), new PropertyMetadata(TrendLineDepPropChanged));

        public static DependencyProperty IsHorizontalProperty = DependencyProperty.Register("IsHorizontal", typeof(bool), typeof(TrendLine), new PropertyMetadata(TrendLineDepPropChanged));
        #endregion

        #region properties
        public double LineValue 
        {
            get { return this._LineValue; }
            set
            {
                this._LineValue = value; //prop change triggers line redraw
                this.RedrawLine();
            }
        }
        private double _LineValue = 0;
     

        public System.Windows.Media.Color LineColor
        {
            get { return this._LineColor; }
            set
            {
                this._LineColor = value;//prop change triggers line redraw
                this.RedrawLine();
            }
        }
        /// <summary>
        /// The default color is fully transparent, so any line drawn before a color is assigned is
        /// invisible.
        /// </summary>
        private System.Windows.Media.Color _LineColor = System.Windows.Media.Color.FromArgb(0, 0, 0, 0);

        public void RemoveFromChart()
        {
            // Passing null as the new grid removes the drawn line and unsubscribes from resizing.
            RewireChart(this.PlotArea, null);
            // ClearValue also removes the bindings. Clearing PlotArea last matters: clearing the
            // axis values can call RedrawLine while PlotArea is still set, and the PlotArea
            // callback then removes that line from the old grid.
            this.ClearValue(AxisMinimumProperty);
            this.ClearValue(AxisMaximumProperty);
            this.ClearValue(PlotAreaProperty);
            this.CurrentChartControl = null;
        }

        /// <summary>
        /// Internal function to set the bindings with a given source chart list box with axis properties
        /// </summary>
        /// <param name="currentChart"></param>
        protected void SetBindings(LineChart currentChart)
        {
            // The paths are resolved on the chart, so the line follows the axis's actual range,
            // including automatically computed limits.
            this.SetBinding(AxisMinimumProperty, new Binding("DependentAxis.ActualMinimum") { Source = currentChart });
            this.SetBinding(AxisMaximumProperty, new Binding("DependentAxis.ActualMaximum") { Source = currentChart });
            this.SetBinding(IsHorizontalProperty, new Binding("ChartVM.IsHorizontal") { Source = currentChart });
            // The line is drawn as a child of this grid, which is the chart's foreground plot
            // area.
            this.SetBinding(PlotAreaProperty, new Binding("MainChartPlotAreaForeground") { Source = currentChart });
        }
        public Grid PlotArea
        {
            get { return (Grid)GetValue(PlotAreaProperty); }
            set { SetValue(PlotAreaProperty, value); }
        }

        public double AxisMinimum
        {
            get { return (double)GetValue(AxisMinimumProperty); }
            set { SetValue(AxisMinimumProperty, value); }
        }

        public double AxisMaximum
        {
            get { return (double)GetValue(AxisMaximumProperty); }
            set { SetValue(AxisMaximumProperty, value); }
        }
        public bool IsHorizontal
        {
            get { return (bool)GetValue(IsHorizontalProperty); }
            set { SetValue(IsHorizontalProperty, value); }
        }

        #endregion
        #region private / protected methods
        //plot area changed, relocate
        private static void ChartChanged(DependencyObject propertyOwner, DependencyPropertyChangedEventArgs e)
        {
            // The callback is static and shared, so the owner is cast back to reach the instance.
            if (propertyOwner is TrendLine)
            {
                (propertyOwner as TrendLine).RewireChart(e.OldValue as Grid, e.NewValue as Grid);
                (propertyOwner as TrendLine).RedrawLine();
            }

        }
        //any change in minimum, maximum or orientation changes the line
        private static void TrendLineDepPropChanged(DependencyObject propertyOwner, DependencyPropertyChangedEventArgs e)
        {
            if (propertyOwner is TrendLine)
            {
                (propertyOwner as TrendLine).RedrawLine();
            }
        }

        /// <summary>
        /// Rewires event handlers
        /// </summary>
        /// <param name="oldPlot"></param>
        /// <param name="newPlot"></param>
        private void RewireChart(Grid oldPlot, Grid newPlot)
        {
            if (oldPlot != null)
            {
                RemoveCurrentLine(oldPlot);
                // Unsubscribing here stops a grid that is no longer used from redrawing into the
                // chart.
                oldPlot.SizeChanged -= ChartSizeChanged;
            }
            if (newPlot != null)
            {
                newPlot.SizeChanged += ChartSizeChanged;
            }
        }
        /// <summary>
        /// Redraws the trend line when the plot area size changes
        /// </summary>
        private void ChartSizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            RedrawLine();
        }

        protected void RedrawLine()
        {
            if (this.PlotArea != null)
            {
                // Removing first keeps at most one line per TrendLine in the grid. The old line is
                // also gone when the value falls outside the axis range.
                RemoveCurrentLine(this.PlotArea);
                Polyline TheLine = new Polyline();
                // The tag lets RemoveCurrentLine find this instance's line among other Polylines
                // in the same grid.
                TheLine.Tag = this;
                //chart works with real units, need relocation between min and max
                double range = (this.AxisMaximum - this.AxisMinimum);
                // A value outside the current axis range draws nothing.
                if (this.AxisMinimum <= this.LineValue && this.LineValue <= this.AxisMaximum)
                {
                    // For example, with a minimum of 0, a maximum of 100 and a LineValue of 25,
                    // the result is 0.25 of the plot size.
                    double rangedPosition = (this.LineValue - this.AxisMinimum) / range;
                    double y, x1, y1, x2, y2;
                    if (this.IsHorizontal)
                    {
                        // The horizontal case draws a vertical line. With a width of 400 and a
                        // position of 0.25, it runs at x = 100 from the top to the full height.
                        y = this.PlotArea.ActualWidth * rangedPosition;
                        x1 = y;
                        y1 = 0;
                        x2 = y;
                        y2 = this.PlotArea.ActualHeight;
                    }
                    else
                    {
                        // Screen y grows downward, so the position is measured up from the bottom.
                        // With a height of 200 and a position of 0.25, y is 150, and the line
                        // spans the full width.
                        y = this.PlotArea.ActualHeight - (this.PlotArea.ActualHeight * rangedPosition);
                        x1 = 0;
                        y1 = y;
                        x2 = this.PlotArea.ActualWidth;
                        y2 = y;
                    }
                    List<System.Windows.Point> theList = new List<System.Windows.Point>() { new System.Windows.Point(x1, y1), new System.Windows.Point(x2, y2) };
                    TheLine.Points = new PointCollection(theList);
                    TheLine.Fill = new SolidColorBrush(this.LineColor);
                    TheLine.Stroke = new SolidColorBrush(this.LineColor);
                    TheLine.StrokeThickness = 1;
                    PlotArea.Children.Add(TheLine);
                }
            }          
        }

        private void RemoveCurrentLine(Grid plotArea)
        {
            Polyline foundPoly = null;
            // Stops at the first Polyline tagged with this instance and removes it after the loop
            // rather than while enumerating Children.
            foreach (System.Windows.UIElement currElement in plotArea.Children)
            {
                if (currElement is Polyline)
                {
                    if ((currElement as Polyline).Tag == this)
                    {
                        foundPoly = (Polyline)currElement;
                        break;
                    }
                }
            }
            if (foundPoly != null)
            {
                plotArea.Children.Remove(foundPoly);
            }
        }
        #endregion
    }
}
