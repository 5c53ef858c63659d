// Stand-in for the WPF Toolkit charting library: a linear number axis with ticks every Interval.
using System.Collections.Generic;

namespace System.Windows.Controls.DataVisualization.Charting
{
    public class LinearAxis : NumericAxis
    {
        public static readonly DependencyProperty IntervalProperty = DependencyProperty.Register("Interval", typeof(double?), typeof(LinearAxis),
            new PropertyMetadata(null, ScaleChanged));

        public double? Interval
        {
            get { return (double?)GetValue(IntervalProperty); }
            set { SetValue(IntervalProperty, value); }
        }

        protected override IEnumerable<double> GetTickValues(double min, double max)
        {
            double? interval = Interval;
            if (!interval.HasValue || interval.Value <= 0)
                return base.GetTickValues(min, max);
            return Steps(min, max, interval.Value);
        }

        private static IEnumerable<double> Steps(double min, double max, double interval)
        {
            for (double tick = Math.Ceiling(min / interval) * interval; tick <= max; tick += interval)
                yield return tick;
        }
    }
}
