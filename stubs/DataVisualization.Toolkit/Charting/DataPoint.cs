// Stand-in for the WPF Toolkit charting library: a data point; it holds its item (as DataContext) and its independent and dependent values.
using System.Windows.Media;
using System.Windows.Shapes;

namespace System.Windows.Controls.DataVisualization.Charting
{
    public abstract class DataPoint : Control
    {
        public static readonly DependencyProperty IndependentValueProperty = DependencyProperty.Register("IndependentValue", typeof(object), typeof(DataPoint),
            new PropertyMetadata(null, ValueChanged));

        public static readonly DependencyProperty DependentValueProperty = DependencyProperty.Register("DependentValue", typeof(IComparable), typeof(DataPoint),
            new PropertyMetadata(null, ValueChanged));

        static DataPoint()
        {
            // Every point defaults to SteelBlue here, where the library gives each series its own
            // colour from the chart's palette.
            BackgroundProperty.OverrideMetadata(typeof(DataPoint), new FrameworkPropertyMetadata(Brushes.SteelBlue));
        }

        public object IndependentValue
        {
            get { return GetValue(IndependentValueProperty); }
            set { SetValue(IndependentValueProperty, value); }
        }

        public IComparable DependentValue
        {
            get { return (IComparable)GetValue(DependentValueProperty); }
            set { SetValue(DependentValueProperty, value); }
        }

        public Series ParentSeries { get; internal set; }

        /// <summary>Gives a point type a round look of 8 by 8 until a style says otherwise.</summary>
        internal static void UseDot(Type pointType)
        {
            FrameworkElementFactory dot = new FrameworkElementFactory(typeof(Ellipse));
            dot.SetValue(Shape.FillProperty, new TemplateBindingExtension(BackgroundProperty));
            dot.SetValue(Shape.StrokeProperty, new TemplateBindingExtension(BorderBrushProperty));
            TemplateProperty.OverrideMetadata(pointType, new FrameworkPropertyMetadata(new ControlTemplate(pointType) { VisualTree = dot }));
            WidthProperty.OverrideMetadata(pointType, new FrameworkPropertyMetadata(8.0));
            HeightProperty.OverrideMetadata(pointType, new FrameworkPropertyMetadata(8.0));
        }

        /// <summary>Gives a point type a bar look until a style says otherwise.</summary>
        internal static void UseBar(Type pointType)
        {
            FrameworkElementFactory bar = new FrameworkElementFactory(typeof(Border));
            bar.SetValue(Border.BackgroundProperty, new TemplateBindingExtension(BackgroundProperty));
            bar.SetValue(Border.BorderBrushProperty, new TemplateBindingExtension(BorderBrushProperty));
            bar.SetValue(Border.BorderThicknessProperty, new TemplateBindingExtension(BorderThicknessProperty));
            TemplateProperty.OverrideMetadata(pointType, new FrameworkPropertyMetadata(new ControlTemplate(pointType) { VisualTree = bar }));
        }

        internal static Polyline CreateLine(Style style)
        {
            // The line is always SteelBlue here; the library takes its colour from the chart's
            // palette.
            Polyline line = new Polyline { Stroke = Brushes.SteelBlue, StrokeThickness = 2 };
            if (style != null)
                line.Style = style;
            return line;
        }

        private static void ValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DataPoint point = (DataPoint)d;
            if (point.ParentSeries != null)
                point.ParentSeries.Replot();
        }
    }
}
