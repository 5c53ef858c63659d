using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace CalUI
{
    /// <summary>
    /// A rectangle of Width by Height whose corners are each rounded (by RadiusX, RadiusY) or square.
    /// Clip gives its outline, to clip another element with.
    /// </summary>
    public class PartiallyRoundedRectangle : Shape
    {
        /// <summary>
        /// Every property is AffectsRender, so changing a radius or a corner flag redraws the
        /// shape.
        /// </summary>
        public static readonly DependencyProperty RadiusXProperty = DependencyProperty.Register("RadiusX", typeof(double), typeof(PartiallyRoundedRectangle),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty RadiusYProperty = DependencyProperty.Register("RadiusY", typeof(double), typeof(PartiallyRoundedRectangle),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty RoundTopLeftProperty = DependencyProperty.Register("RoundTopLeft", typeof(bool), typeof(PartiallyRoundedRectangle),
            new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty RoundTopRightProperty = DependencyProperty.Register("RoundTopRight", typeof(bool), typeof(PartiallyRoundedRectangle),
            new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty RoundBottomRightProperty = DependencyProperty.Register("RoundBottomRight", typeof(bool), typeof(PartiallyRoundedRectangle),
            new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty RoundBottomLeftProperty = DependencyProperty.Register("RoundBottomLeft", typeof(bool), typeof(PartiallyRoundedRectangle),
            new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.AffectsRender));

        public double RadiusX
        {
            get { return (double)GetValue(RadiusXProperty); }
            set { SetValue(RadiusXProperty, value); }
        }

        public double RadiusY
        {
            get { return (double)GetValue(RadiusYProperty); }
            set { SetValue(RadiusYProperty, value); }
        }

        public bool RoundTopLeft
        {
            get { return (bool)GetValue(RoundTopLeftProperty); }
            set { SetValue(RoundTopLeftProperty, value); }
        }

        public bool RoundTopRight
        {
            get { return (bool)GetValue(RoundTopRightProperty); }
            set { SetValue(RoundTopRightProperty, value); }
        }

        public bool RoundBottomRight
        {
            get { return (bool)GetValue(RoundBottomRightProperty); }
            set { SetValue(RoundBottomRightProperty, value); }
        }

        public bool RoundBottomLeft
        {
            get { return (bool)GetValue(RoundBottomLeftProperty); }
            set { SetValue(RoundBottomLeftProperty, value); }
        }

        /// <summary>
        /// The outline for Width by Height (the sizes set, not the laid-out ones).
        /// </summary>
        public new Geometry Clip
        {
            // Builds a new frozen geometry on every read. This hides UIElement.Clip and does not
            // set it.
            get { return DefiningGeometry; }
        }

        protected override Geometry DefiningGeometry
        {
            get
            {
                // An unset Width or Height (NaN) falls back to the laid-out size. A negative size
                // counts as 0.
                double width = double.IsNaN(Width) ? ActualWidth : Math.Max(0, Width);
                double height = double.IsNaN(Height) ? ActualHeight : Math.Max(0, Height);
                // Radii are clamped to half the size so that opposite arcs cannot overlap. For
                // example, width 40 with RadiusX 30 gives rx 20; a negative radius gives 0.
                double rx = Math.Min(Math.Max(0, RadiusX), width / 2);
                double ry = Math.Min(Math.Max(0, RadiusY), height / 2);
                Size radius = new Size(rx, ry);

                StreamGeometry outline = new StreamGeometry();
                using (StreamGeometryContext ctx = outline.Open())
                {
                    // The figure starts on the top edge, just past the top-left corner when that
                    // corner is rounded. It is filled and closed.
                    ctx.BeginFigure(new Point(RoundTopLeft ? rx : 0, 0), true, true);
                    // Corners run clockwise, with top-left last, so the outline ends where it
                    // began.
                    Corner(ctx, RoundTopRight, new Point(width - rx, 0), new Point(width, 0), new Point(width, ry), radius);
                    Corner(ctx, RoundBottomRight, new Point(width, height - ry), new Point(width, height), new Point(width - rx, height), radius);
                    Corner(ctx, RoundBottomLeft, new Point(rx, height), new Point(0, height), new Point(0, height - ry), radius);
                    Corner(ctx, RoundTopLeft, new Point(0, ry), new Point(0, 0), new Point(rx, 0), radius);
                }
                // A frozen geometry cannot change and can be shared; each read makes a fresh one.
                outline.Freeze();
                return outline;
            }
        }

        /// <summary>
        /// A rounded corner draws a line to where the arc begins, then a clockwise arc to where it
        /// ends. A square corner draws a line to the corner point itself.
        /// </summary>
        private static void Corner(StreamGeometryContext ctx, bool rounded, Point before, Point corner, Point after, Size radius)
        {
            if (rounded)
            {
                ctx.LineTo(before, true, false);
                // Rotation is 0 and the arc is always small. With a zero radius, WPF draws the arc
                // as a straight line.
                ctx.ArcTo(after, radius, 0, false, SweepDirection.Clockwise, true, false);
            }
            else
            {
                ctx.LineTo(corner, true, false);
            }
        }
    }
}
