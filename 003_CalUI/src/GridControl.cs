using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace CalUI
{
    /// <summary>
    /// A Grid that draws its own lines between its rows and columns (and round its edge), in GridLineBrush
    /// and GridLineThickness, while ShowCustomGridLines is set.
    /// </summary>
    public class GridControl : Grid
    {
        public static readonly DependencyProperty GridLineBrushProperty = DependencyProperty.Register("GridLineBrush", typeof(Brush), typeof(GridControl),
            new FrameworkPropertyMetadata(Brushes.Black, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty GridLineThicknessProperty = DependencyProperty.Register("GridLineThickness", typeof(double), typeof(GridControl),
            new FrameworkPropertyMetadata(1.0, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty ShowCustomGridLinesProperty = DependencyProperty.Register("ShowCustomGridLines", typeof(bool), typeof(GridControl),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender));

        public Brush GridLineBrush
        {
            get { return (Brush)GetValue(GridLineBrushProperty); }
            set { SetValue(GridLineBrushProperty, value); }
        }

        public double GridLineThickness
        {
            get { return (double)GetValue(GridLineThicknessProperty); }
            set { SetValue(GridLineThicknessProperty, value); }
        }

        public bool ShowCustomGridLines
        {
            get { return (bool)GetValue(ShowCustomGridLinesProperty); }
            set { SetValue(ShowCustomGridLinesProperty, value); }
        }

        protected override void OnRender(DrawingContext dc)
        {
            base.OnRender(dc);
            // Nothing is drawn while lines are off, the thickness is zero or negative, or there is
            // no brush.
            if (!ShowCustomGridLines || GridLineThickness <= 0 || GridLineBrush == null)
                return;

            Pen pen = new Pen(GridLineBrush, GridLineThickness);
            double width = ActualWidth, height = ActualHeight;
            // The pen is centred on the edge, so half of the border's thickness falls outside the
            // control's bounds.
            dc.DrawRectangle(null, pen, new Rect(0, 0, width, height));
            foreach (RowDefinition row in RowDefinitions)
            {
                double y = row.Offset;
                // The first row and column sit at offset 0, on the border, so they are skipped.
                if (y > 0)
                    dc.DrawLine(pen, new Point(0, y), new Point(width, y));
            }
            foreach (ColumnDefinition column in ColumnDefinitions)
            {
                double x = column.Offset;
                if (x > 0)
                    dc.DrawLine(pen, new Point(x, 0), new Point(x, height));
            }
        }

        protected override Size ArrangeOverride(Size arrangeSize)
        {
            Size arranged = base.ArrangeOverride(arrangeSize);
            // The lines follow the row and column offsets; when those moved, the lines are drawn again
            // after this layout pass.
            string layout = arranged.ToString();
            foreach (RowDefinition row in RowDefinitions)
                layout += ";" + row.Offset;
            foreach (ColumnDefinition column in ColumnDefinitions)
                layout += ";" + column.Offset;
            if (layout != DrawnLayout)
            {
                DrawnLayout = layout;
                // The redraw is asked for only when the key changed. The next arrange then yields
                // the same key, so invalidation does not repeat endlessly.
                Dispatcher.BeginInvoke(new Action(InvalidateVisual), DispatcherPriority.Render);
            }
            return arranged;
        }

        /// <summary>
        /// Null at first, so the first arrange always schedules a draw.
        /// </summary>
        private string DrawnLayout;
    }
}
