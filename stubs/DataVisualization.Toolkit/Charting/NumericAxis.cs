// Stand-in for the WPF Toolkit charting library: an axis over numbers; without a set minimum or maximum it spans the values of its series.
using System.Collections.Generic;
using System.Linq;

namespace System.Windows.Controls.DataVisualization.Charting
{
    public abstract class NumericAxis : DisplayAxis, IRangeAxis
    {
        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register("Minimum", typeof(double?), typeof(NumericAxis),
            new PropertyMetadata(null, ScaleChanged));

        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register("Maximum", typeof(double?), typeof(NumericAxis),
            new PropertyMetadata(null, ScaleChanged));

        private static readonly DependencyPropertyKey ActualMinimumPropertyKey = DependencyProperty.RegisterReadOnly("ActualMinimum", typeof(double?), typeof(NumericAxis),
            new PropertyMetadata(null));

        private static readonly DependencyPropertyKey ActualMaximumPropertyKey = DependencyProperty.RegisterReadOnly("ActualMaximum", typeof(double?), typeof(NumericAxis),
            new PropertyMetadata(null));

        public static readonly DependencyProperty ActualMinimumProperty = ActualMinimumPropertyKey.DependencyProperty;

        public static readonly DependencyProperty ActualMaximumProperty = ActualMaximumPropertyKey.DependencyProperty;

        public double? Minimum
        {
            get { return (double?)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        public double? Maximum
        {
            get { return (double?)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        public double? ActualMinimum
        {
            get { return (double?)GetValue(ActualMinimumProperty); }
        }

        public double? ActualMaximum
        {
            get { return (double?)GetValue(ActualMaximumProperty); }
        }

        internal override void Update()
        {
            List<double> values = new List<double>();
            if (SeriesHost != null)
            {
                foreach (object value in SeriesHost.GetValues(this))
                {
                    double? number = ToDouble(value);
                    if (number.HasValue && !double.IsNaN(number.Value) && !double.IsInfinity(number.Value))
                        values.Add(number.Value);
                }
            }
            double min = Minimum ?? (values.Count > 0 ? values.Min() : 0.0);
            double max = Maximum ?? (values.Count > 0 ? values.Max() : 1.0);
            AdjustRange(ref min, ref max);
            if (max <= min)
                max = min + 1.0;
            SetValue(ActualMinimumPropertyKey, (double?)min);
            SetValue(ActualMaximumPropertyKey, (double?)max);
        }

        /// <summary>Lets an axis move the range it was given before it is used.</summary>
        protected virtual void AdjustRange(ref double min, ref double max)
        {
        }

        /// <summary>Where a value falls between min (0) and max (1).</summary>
        protected virtual double ValueToFraction(double value, double min, double max)
        {
            return (value - min) / (max - min);
        }

        /// <summary>The value at a fraction of the way from min to max.</summary>
        protected virtual double FractionToValue(double fraction, double min, double max)
        {
            return min + fraction * (max - min);
        }

        /// <summary>The values the axis puts ticks on.</summary>
        protected virtual IEnumerable<double> GetTickValues(double min, double max)
        {
            for (int i = 0; i <= 5; i++)
                yield return min + i * (max - min) / 5;
        }

        public IComparable GetValueAtPosition(UnitValue value)
        {
            double length = Length;
            double min = ActualMinimum ?? 0.0, max = ActualMaximum ?? 1.0;
            if (length <= 0)
                return min;
            return FractionToValue(value.Value / length, min, max);
        }

        internal override double? GetPlotPosition(object value, double length)
        {
            double? number = ToDouble(value);
            if (!number.HasValue || !ActualMinimum.HasValue || !ActualMaximum.HasValue)
                return null;
            double fraction = ValueToFraction(number.Value, ActualMinimum.Value, ActualMaximum.Value);
            if (double.IsNaN(fraction) || double.IsInfinity(fraction))
                return null;
            return fraction * length;
        }

        internal override IEnumerable<KeyValuePair<double, string>> GetTicks(double length)
        {
            if (!ActualMinimum.HasValue || !ActualMaximum.HasValue)
                yield break;
            int count = 0;
            foreach (double tick in GetTickValues(ActualMinimum.Value, ActualMaximum.Value))
            {
                if (++count > 100)
                    yield break;
                double? at = GetPlotPosition(tick, length);
                if (at.HasValue)
                    yield return new KeyValuePair<double, string>(at.Value, tick.ToString("G4"));
            }
        }

        private static double? ToDouble(object value)
        {
            if (value == null)
                return null;
            try
            {
                return Convert.ToDouble(value);
            }
            catch (FormatException)
            {
                return null;
            }
            catch (InvalidCastException)
            {
                return null;
            }
        }
    }
}
