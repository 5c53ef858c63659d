// Stand-in for the WPF Toolkit charting library: a panel that docks its children on its edges and gives the rest of its area to the centre ones.
namespace System.Windows.Controls.DataVisualization.Charting.Primitives
{
    public class EdgePanel : Panel
    {
        public static readonly DependencyProperty EdgeProperty = DependencyProperty.RegisterAttached("Edge", typeof(Edge), typeof(EdgePanel),
            new FrameworkPropertyMetadata(Edge.Center, FrameworkPropertyMetadataOptions.AffectsParentMeasure | FrameworkPropertyMetadataOptions.AffectsParentArrange));

        public static Edge GetEdge(UIElement element)
        {
            return (Edge)element.GetValue(EdgeProperty);
        }

        public static void SetEdge(UIElement element, Edge edge)
        {
            element.SetValue(EdgeProperty, edge);
        }

        /// <summary>The size given to the centre children at the last layout.</summary>
        internal Size CenterSize { get; private set; }

        protected override Size MeasureOverride(Size availableSize)
        {
            double width = 0, height = 0;
            foreach (UIElement child in InternalChildren)
            {
                child.Measure(availableSize);
                Edge edge = GetEdge(child);
                if (edge == Edge.Left || edge == Edge.Right)
                    width += child.DesiredSize.Width;
                else if (edge == Edge.Top || edge == Edge.Bottom)
                    height += child.DesiredSize.Height;
            }
            return new Size(double.IsInfinity(availableSize.Width) ? width : availableSize.Width,
                double.IsInfinity(availableSize.Height) ? height : availableSize.Height);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            double left = 0, top = 0, right = 0, bottom = 0;
            foreach (UIElement child in InternalChildren)
            {
                Edge edge = GetEdge(child);
                if (edge == Edge.Left)
                    left += child.DesiredSize.Width;
                else if (edge == Edge.Right)
                    right += child.DesiredSize.Width;
                else if (edge == Edge.Top)
                    top += child.DesiredSize.Height;
                else if (edge == Edge.Bottom)
                    bottom += child.DesiredSize.Height;
            }
            Rect center = new Rect(left, top, Math.Max(0, finalSize.Width - left - right), Math.Max(0, finalSize.Height - top - bottom));
            if (CenterSize != center.Size)
            {
                // The axes draw their grid lines across the centre, so they are drawn again.
                CenterSize = center.Size;
                foreach (UIElement child in InternalChildren)
                {
                    if (child is Axis)
                        child.InvalidateVisual();
                }
            }

            double atLeft = center.Left, atRight = center.Right, atTop = center.Top, atBottom = center.Bottom;
            foreach (UIElement child in InternalChildren)
            {
                Size size = child.DesiredSize;
                switch (GetEdge(child))
                {
                    case Edge.Left:
                        atLeft -= size.Width;
                        child.Arrange(new Rect(atLeft, center.Top, size.Width, center.Height));
                        break;
                    case Edge.Right:
                        child.Arrange(new Rect(atRight, center.Top, size.Width, center.Height));
                        atRight += size.Width;
                        break;
                    case Edge.Top:
                        atTop -= size.Height;
                        child.Arrange(new Rect(center.Left, atTop, center.Width, size.Height));
                        break;
                    case Edge.Bottom:
                        child.Arrange(new Rect(center.Left, atBottom, center.Width, size.Height));
                        atBottom += size.Height;
                        break;
                    default:
                        child.Arrange(center);
                        break;
                }
            }
            return finalSize;
        }
    }
}
