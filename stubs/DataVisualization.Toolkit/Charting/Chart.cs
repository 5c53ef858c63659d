// Stand-in for the WPF Toolkit charting library: a chart; it puts its axes on the edges of its "ChartArea" panel and its series in the middle.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows.Controls.DataVisualization.Charting.Primitives;
using System.Windows.Media;

namespace System.Windows.Controls.DataVisualization.Charting
{
    public class Chart : Control
    {
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(object), typeof(Chart));
        public static readonly DependencyProperty TitleStyleProperty = DependencyProperty.Register("TitleStyle", typeof(Style), typeof(Chart));
        /// <summary>
        /// LegendTitle and LegendStyle are stored, but this stub draws no legend, unlike the
        /// toolkit, which shows one beside the plot.
        /// </summary>
        public static readonly DependencyProperty LegendTitleProperty = DependencyProperty.Register("LegendTitle", typeof(object), typeof(Chart));
        public static readonly DependencyProperty LegendStyleProperty = DependencyProperty.Register("LegendStyle", typeof(Style), typeof(Chart));
        public static readonly DependencyProperty ChartAreaStyleProperty = DependencyProperty.Register("ChartAreaStyle", typeof(Style), typeof(Chart));
        public static readonly DependencyProperty PlotAreaStyleProperty = DependencyProperty.Register("PlotAreaStyle", typeof(Style), typeof(Chart));

        private readonly ObservableCollection<ISeries> mSeries = new ObservableCollection<ISeries>();
        private readonly ObservableCollection<IAxis> mAxes = new ObservableCollection<IAxis>();
        private EdgePanel mChartArea;

        static Chart()
        {
            FrameworkElementFactory border = new FrameworkElementFactory(typeof(Border));
            border.SetValue(Border.BackgroundProperty, new TemplateBindingExtension(BackgroundProperty));
            border.SetValue(Border.BorderBrushProperty, new TemplateBindingExtension(BorderBrushProperty));
            border.SetValue(Border.BorderThicknessProperty, new TemplateBindingExtension(BorderThicknessProperty));
            border.SetValue(Border.PaddingProperty, new TemplateBindingExtension(PaddingProperty));
            FrameworkElementFactory dock = new FrameworkElementFactory(typeof(DockPanel));
            FrameworkElementFactory title = new FrameworkElementFactory(typeof(Title));
            title.SetValue(DockPanel.DockProperty, Dock.Top);
            title.SetValue(ContentControl.ContentProperty, new TemplateBindingExtension(TitleProperty));
            title.SetValue(StyleProperty, new TemplateBindingExtension(TitleStyleProperty));
            FrameworkElementFactory area = new FrameworkElementFactory(typeof(EdgePanel), "ChartArea");
            area.SetValue(StyleProperty, new TemplateBindingExtension(ChartAreaStyleProperty));
            FrameworkElementFactory plot = new FrameworkElementFactory(typeof(Grid), "PlotArea");
            plot.SetValue(Panel.ZIndexProperty, -1);
            plot.SetValue(StyleProperty, new TemplateBindingExtension(PlotAreaStyleProperty));
            area.AppendChild(plot);
            dock.AppendChild(title);
            dock.AppendChild(area);
            border.AppendChild(dock);
            TemplateProperty.OverrideMetadata(typeof(Chart), new FrameworkPropertyMetadata(new ControlTemplate(typeof(Chart)) { VisualTree = border }));
        }

        public Chart()
        {
            // ActualAxes here holds only the axes added to Axes. In the toolkit, it also holds the
            // axes that series create when the chart has none.
            ActualAxes = new ReadOnlyObservableCollection<IAxis>(mAxes);
            mSeries.CollectionChanged += SeriesChanged;
            mAxes.CollectionChanged += AxesChanged;
        }

        public Collection<ISeries> Series
        {
            get { return mSeries; }
        }

        public Collection<IAxis> Axes
        {
            get { return mAxes; }
        }

        public ReadOnlyObservableCollection<IAxis> ActualAxes { get; private set; }

        public object Title
        {
            get { return GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public Style TitleStyle
        {
            get { return (Style)GetValue(TitleStyleProperty); }
            set { SetValue(TitleStyleProperty, value); }
        }

        public object LegendTitle
        {
            get { return GetValue(LegendTitleProperty); }
            set { SetValue(LegendTitleProperty, value); }
        }

        public Style LegendStyle
        {
            get { return (Style)GetValue(LegendStyleProperty); }
            set { SetValue(LegendStyleProperty, value); }
        }

        public Style ChartAreaStyle
        {
            get { return (Style)GetValue(ChartAreaStyleProperty); }
            set { SetValue(ChartAreaStyleProperty, value); }
        }

        public Style PlotAreaStyle
        {
            get { return (Style)GetValue(PlotAreaStyleProperty); }
            set { SetValue(PlotAreaStyleProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            if (mChartArea != null)
            {
                foreach (IAxis axis in mAxes)
                    mChartArea.Children.Remove(axis as UIElement);
                foreach (ISeries series in mSeries)
                    mChartArea.Children.Remove(series as UIElement);
            }
            mChartArea = GetTemplateChild("ChartArea") as EdgePanel;
            foreach (IAxis axis in mAxes)
                Show(axis as Axis);
            foreach (ISeries series in mSeries)
                Show(series as UIElement);
            InvalidatePlot();
        }

        /// <summary>The values the series show on an axis (their independent or dependent values).</summary>
        internal IEnumerable<object> GetValues(Axis axis)
        {
            foreach (ISeries series in mSeries)
            {
                Series plotted = series as Series;
                if (plotted != null)
                {
                    foreach (object value in plotted.GetValues(axis))
                        yield return value;
                }
            }
        }

        /// <summary>Takes in the series' values on the axes and places everything again.</summary>
        internal void InvalidatePlot()
        {
            foreach (IAxis axis in mAxes)
            {
                Axis shown = axis as Axis;
                if (shown != null)
                {
                    shown.Update();
                    shown.InvalidateVisual();
                }
            }
            foreach (ISeries series in mSeries)
            {
                UIElement element = series as UIElement;
                if (element != null)
                    element.InvalidateArrange();
            }
        }

        /// <summary>The first axis of the chart that runs one way (for series that name none).</summary>
        internal Axis FindAxis(bool vertical)
        {
            foreach (IAxis axis in mAxes)
            {
                Axis found = axis as Axis;
                if (found != null && found.IsVertical == vertical)
                    return found;
            }
            return null;
        }

        private void Show(UIElement element)
        {
            if (element == null || mChartArea == null)
                return;
            Panel oldParent = VisualTreeHelper.GetParent(element) as Panel;
            if (oldParent != null)
                oldParent.Children.Remove(element);
            Axis axis = element as Axis;
            if (axis != null)
                EdgePanel.SetEdge(axis, axis.Edge);
            mChartArea.Children.Add(element);
        }

        private void AxesChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Changed(e, true);
            if (e.NewItems != null)
            {
                foreach (Axis axis in e.NewItems)
                    axis.SeriesHost = this;
            }
            if (e.OldItems != null)
            {
                foreach (Axis axis in e.OldItems)
                    axis.SeriesHost = null;
            }
            InvalidatePlot();
        }

        private void SeriesChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Changed(e, false);
            if (e.NewItems != null)
            {
                foreach (ISeries series in e.NewItems)
                    series.SeriesHost = this;
            }
            if (e.OldItems != null)
            {
                foreach (ISeries series in e.OldItems)
                    series.SeriesHost = null;
            }
            InvalidatePlot();
        }

        private void Changed(NotifyCollectionChangedEventArgs e, bool axes)
        {
            if (e.Action == NotifyCollectionChangedAction.Reset && mChartArea != null)
            {
                // Clear() gives no old items: the axes (or series) that are shown go.
                for (int i = mChartArea.Children.Count - 1; i >= 0; i--)
                {
                    UIElement child = mChartArea.Children[i];
                    if (axes ? child is Axis : child is ISeries)
                    {
                        mChartArea.Children.Remove(child);
                        if (axes)
                            ((Axis)child).SeriesHost = null;
                        else
                            ((ISeries)child).SeriesHost = null;
                    }
                }
            }
            if (e.OldItems != null && mChartArea != null)
            {
                foreach (object item in e.OldItems)
                    mChartArea.Children.Remove(item as UIElement);
            }
            if (e.NewItems != null)
            {
                foreach (object item in e.NewItems)
                    Show(item as UIElement);
            }
        }
    }
}
