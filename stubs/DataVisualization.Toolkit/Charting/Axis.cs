// Stand-in for the WPF Toolkit charting library: an axis; it draws its line, ticks and labels on the side of the plot it sits on, and its grid lines across the plot.
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Controls.DataVisualization.Charting.Primitives;
using System.Windows.Media;

namespace System.Windows.Controls.DataVisualization.Charting
{
    public abstract class Axis : Control, IAxis
    {
        public static readonly DependencyProperty LocationProperty = DependencyProperty.Register("Location", typeof(AxisLocation), typeof(Axis),
            new PropertyMetadata(AxisLocation.Auto, PlacementChanged));

        public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register("Orientation", typeof(AxisOrientation), typeof(Axis),
            new PropertyMetadata(AxisOrientation.None, PlacementChanged));

        public static readonly DependencyProperty ShowGridLinesProperty = DependencyProperty.Register("ShowGridLines", typeof(bool), typeof(Axis),
            new PropertyMetadata(false, ScaleChanged));

        public AxisLocation Location
        {
            get { return (AxisLocation)GetValue(LocationProperty); }
            set { SetValue(LocationProperty, value); }
        }

        public AxisOrientation Orientation
        {
            get { return (AxisOrientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        public bool ShowGridLines
        {
            get { return (bool)GetValue(ShowGridLinesProperty); }
            set { SetValue(ShowGridLinesProperty, value); }
        }

        internal Chart SeriesHost { get; set; }

        internal bool IsVertical
        {
            get { return Orientation == AxisOrientation.Y || (Orientation == AxisOrientation.None && (Location == AxisLocation.Left || Location == AxisLocation.Right)); }
        }

        internal Edge Edge
        {
            get
            {
                switch (Location)
                {
                    case AxisLocation.Left: return Edge.Left;
                    case AxisLocation.Top: return Edge.Top;
                    case AxisLocation.Right: return Edge.Right;
                    case AxisLocation.Bottom: return Edge.Bottom;
                }
                return IsVertical ? Edge.Left : Edge.Bottom;
            }
        }

        /// <summary>The length the axis spans on screen.</summary>
        protected double Length
        {
            get { return IsVertical ? ActualHeight : ActualWidth; }
        }

        /// <summary>Offset along the axis (from its start) of a value, or null for a value the axis can't place.</summary>
        internal abstract double? GetPlotPosition(object value, double length);

        /// <summary>Offsets along the axis and labels of its ticks.</summary>
        internal abstract IEnumerable<KeyValuePair<double, string>> GetTicks(double length);

        /// <summary>Called before the series are placed, to take in the values the axis shows.</summary>
        internal virtual void Update()
        {
        }

        protected void Invalidate()
        {
            if (SeriesHost != null)
                SeriesHost.InvalidatePlot();
            else
                InvalidateVisual();
        }

        private static void PlacementChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Axis axis = (Axis)d;
            EdgePanel.SetEdge(axis, axis.Edge);
            axis.InvalidateMeasure();
            axis.Invalidate();
        }

        protected static void ScaleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((Axis)d).Invalidate();
        }

        protected override Size MeasureOverride(Size constraint)
        {
            // Fixed size: 44 wide when vertical, 22 high otherwise. The toolkit's axes size to
            // their labels and title.
            return IsVertical ? new Size(44, 0) : new Size(0, 22);
        }

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            return arrangeBounds;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            Pen pen = new Pen(Foreground ?? Brushes.Black, 1);
            Edge edge = Edge;
            double width = ActualWidth, height = ActualHeight;
            double pixelsPerDip = VisualTreeHelper.GetDpi(this).PixelsPerDip;
            Typeface face = new Typeface(FontFamily, FontStyle, FontWeight, FontStretch);

            // The line sits on the side that faces the plot.
            double lineAt = edge == Edge.Left ? width : edge == Edge.Top ? height : 0;
            if (IsVertical)
                drawingContext.DrawLine(pen, new Point(lineAt, 0), new Point(lineAt, height));
            else
                drawingContext.DrawLine(pen, new Point(0, lineAt), new Point(width, lineAt));

            // Grid lines run from the axis line across the plot, on the side the plot is.
            EdgePanel panel = VisualTreeHelper.GetParent(this) as EdgePanel;
            Size plot = panel == null ? new Size() : panel.CenterSize;
            Pen gridPen = new Pen(Brushes.LightGray, 1);
            foreach (KeyValuePair<double, string> tick in ShowGridLines ? GetTicks(Length) : new KeyValuePair<double, string>[0])
            {
                if (IsVertical)
                {
                    double toward = edge == Edge.Left ? plot.Width : -plot.Width;
                    drawingContext.DrawLine(gridPen, new Point(lineAt, height - tick.Key), new Point(lineAt + toward, height - tick.Key));
                }
                else
                {
                    double toward = edge == Edge.Top ? plot.Height : -plot.Height;
                    drawingContext.DrawLine(gridPen, new Point(tick.Key, lineAt), new Point(tick.Key, lineAt + toward));
                }
            }

            foreach (KeyValuePair<double, string> tick in GetTicks(Length))
            {
                // Labels always use size 10 here and ignore the control's FontSize, which the
                // toolkit's axis labels follow.
                FormattedText text = new FormattedText(tick.Value, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, face, 10, pen.Brush, pixelsPerDip);
                if (IsVertical)
                {
                    double y = height - tick.Key;
                    double outward = edge == Edge.Left ? -4 : 4;
                    drawingContext.DrawLine(pen, new Point(lineAt, y), new Point(lineAt + outward, y));
                    double x = edge == Edge.Left ? lineAt - 6 - text.Width : lineAt + 6;
                    drawingContext.DrawText(text, new Point(x, y - text.Height / 2));
                }
                else
                {
                    double outward = edge == Edge.Top ? -4 : 4;
                    drawingContext.DrawLine(pen, new Point(tick.Key, lineAt), new Point(tick.Key, lineAt + outward));
                    double y = edge == Edge.Top ? lineAt - 5 - text.Height : lineAt + 5;
                    drawingContext.DrawText(text, new Point(tick.Key - text.Width / 2, y));
                }
            }
        }
    }
}
