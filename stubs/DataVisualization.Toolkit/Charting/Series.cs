// Stand-in for the WPF Toolkit charting library: a series; it makes a data point for each item it is given and places the points, and the line or area through them, by its axes.
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;

namespace System.Windows.Controls.DataVisualization.Charting
{
    public abstract class Series : Canvas, ISeries
    {
        private readonly List<KeyValuePair<Shape, List<DataPoint>>> mTracks = new List<KeyValuePair<Shape, List<DataPoint>>>();
        private readonly List<INotifyCollectionChanged> mWatched = new List<INotifyCollectionChanged>();
        private IAxis mIndependentAxis;
        private IRangeAxis mDependentRangeAxis;
        private Chart mSeriesHost;

        public IAxis IndependentAxis
        {
            get { return mIndependentAxis; }
            set
            {
                mIndependentAxis = value;
                Replot();
            }
        }

        public IRangeAxis DependentRangeAxis
        {
            get { return mDependentRangeAxis; }
            set
            {
                mDependentRangeAxis = value;
                Replot();
            }
        }

        public Chart SeriesHost
        {
            get { return mSeriesHost; }
            set
            {
                mSeriesHost = value;
                Replot();
            }
        }

        /// <summary>
        /// Stored but never read, so points jump to new values instead of moving over this time as
        /// in the library.
        /// </summary>
        public TimeSpan TransitionDuration { get; set; }

        internal Axis ActualIndependentAxis
        {
            get { return (mIndependentAxis as Axis) ?? (mSeriesHost == null ? null : mSeriesHost.FindAxis(false)); }
        }

        internal Axis ActualDependentAxis
        {
            get { return (mDependentRangeAxis as Axis) ?? (mSeriesHost == null ? null : mSeriesHost.FindAxis(true)); }
        }

        /// <summary>Makes the points (and lines) again from the items.</summary>
        protected abstract void Rebuild();

        /// <summary>Drops all points and lines and stops watching the item lists.</summary>
        protected void ClearPlot()
        {
            foreach (INotifyCollectionChanged watched in mWatched)
                watched.CollectionChanged -= ItemsChanged;
            mWatched.Clear();
            mTracks.Clear();
            Children.Clear();
        }

        /// <summary>Adds a point for each item, with its values read through the paths, and the shape drawn through them (may be null).</summary>
        protected void AddPoints(IEnumerable items, string independentPath, string dependentPath, Style pointStyle, Func<DataPoint> createPoint, Shape track)
        {
            if (items == null)
                return;
            INotifyCollectionChanged watched = items as INotifyCollectionChanged;
            if (watched != null)
            {
                watched.CollectionChanged += ItemsChanged;
                mWatched.Add(watched);
            }
            List<DataPoint> points = new List<DataPoint>();
            if (track != null)
                Children.Add(track);
            foreach (object item in items)
            {
                DataPoint point = createPoint();
                point.DataContext = item;
                if (pointStyle != null)
                    point.Style = pointStyle;
                point.SetBinding(DataPoint.IndependentValueProperty, ValueBinding(item, independentPath));
                point.SetBinding(DataPoint.DependentValueProperty, ValueBinding(item, dependentPath));
                // Set after the values, so only later changes (a point dragged, an item changed) replot.
                point.ParentSeries = this;
                points.Add(point);
                Children.Add(point);
            }
            mTracks.Add(new KeyValuePair<Shape, List<DataPoint>>(track, points));
        }

        internal IEnumerable<object> GetValues(Axis axis)
        {
            bool independent = axis == ActualIndependentAxis;
            bool dependent = axis == ActualDependentAxis;
            foreach (KeyValuePair<Shape, List<DataPoint>> track in mTracks)
            {
                foreach (DataPoint point in track.Value)
                {
                    if (independent)
                        yield return point.IndependentValue;
                    if (dependent)
                        yield return point.DependentValue;
                }
            }
        }

        internal void Replot()
        {
            if (mSeriesHost != null)
                mSeriesHost.InvalidatePlot();
            else
                InvalidateArrange();
        }

        protected void Refresh()
        {
            ClearPlot();
            Rebuild();
            Replot();
        }

        private void ItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Any change to the list rebuilds every point, where the library adds or removes only
            // the points for the changed items.
            Refresh();
        }

        private static Binding ValueBinding(object item, string path)
        {
            Binding binding = string.IsNullOrEmpty(path) ? new Binding() : new Binding(path);
            binding.Source = item;
            binding.Mode = BindingMode.OneWay;
            return binding;
        }

        protected override Size MeasureOverride(Size constraint)
        {
            foreach (UIElement child in InternalChildren)
                child.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            return new Size();
        }

        protected override Size ArrangeOverride(Size arrangeSize)
        {
            Axis independentAxis = ActualIndependentAxis;
            Axis dependentAxis = ActualDependentAxis;
            bool sideways = independentAxis != null && independentAxis.IsVertical;
            double along = sideways ? arrangeSize.Height : arrangeSize.Width;
            double across = sideways ? arrangeSize.Width : arrangeSize.Height;

            foreach (KeyValuePair<Shape, List<DataPoint>> track in mTracks)
            {
                double? baseline = dependentAxis == null ? null : dependentAxis.GetPlotPosition(0.0, across);
                double bottom = Math.Max(0, Math.Min(across, baseline ?? 0));
                // Each column series takes the whole slot, so columns of several series overlap,
                // where the library sets them side by side.
                double slot = 0.8 * along / Math.Max(1, track.Value.Count);
                PointCollection line = new PointCollection();

                foreach (DataPoint point in track.Value)
                {
                    double? at = independentAxis == null ? null : independentAxis.GetPlotPosition(point.IndependentValue, along);
                    double? height = dependentAxis == null ? null : dependentAxis.GetPlotPosition(point.DependentValue, across);
                    if (!at.HasValue || !height.HasValue)
                    {
                        point.Arrange(new Rect());
                        continue;
                    }
                    Point center = sideways ? new Point(height.Value, arrangeSize.Height - at.Value) : new Point(at.Value, arrangeSize.Height - height.Value);
                    line.Add(center);

                    if (point is ColumnDataPoint || point is BarDataPoint)
                    {
                        double low = Math.Min(bottom, height.Value), high = Math.Max(bottom, height.Value);
                        point.Arrange(sideways
                            ? new Rect(low, center.Y - slot / 2, high - low, slot)
                            : new Rect(center.X - slot / 2, arrangeSize.Height - high, slot, high - low));
                    }
                    else
                    {
                        Size size = point.DesiredSize;
                        point.Arrange(new Rect(center.X - size.Width / 2, center.Y - size.Height / 2, size.Width, size.Height));
                    }
                }

                if (track.Key is Polyline)
                {
                    ((Polyline)track.Key).Points = line;
                }
                else if (track.Key is Path && line.Count > 0)
                {
                    PathFigure area = new PathFigure { IsClosed = true, IsFilled = true };
                    Point first = line[0], last = line[line.Count - 1];
                    area.StartPoint = sideways ? new Point(bottom, first.Y) : new Point(first.X, arrangeSize.Height - bottom);
                    foreach (Point corner in line)
                        area.Segments.Add(new LineSegment(corner, true));
                    area.Segments.Add(new LineSegment(sideways ? new Point(bottom, last.Y) : new Point(last.X, arrangeSize.Height - bottom), true));
                    ((Path)track.Key).Data = new PathGeometry(new[] { area });
                }
                if (track.Key != null)
                    track.Key.Arrange(new Rect(arrangeSize));
            }
            return arrangeSize;
        }
    }
}
