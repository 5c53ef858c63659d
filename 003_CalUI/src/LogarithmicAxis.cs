using System;
using System.Collections.Generic;
using System.Windows.Controls.DataVisualization.Charting;

namespace CalUI
{
    /// <summary>
    /// A base-10 logarithmic number axis: equal distances stand for equal ratios. Values at or below zero
    /// can't be placed on it; ticks fall on the powers of ten in its range.
    /// </summary>
    public class LogarithmicAxis : LinearAxis
    {
        protected override void AdjustRange(ref double min, ref double max)
        {
            if (max <= 0)
                max = 1.0;
            if (min <= 0)
                min = Math.Min(max / 10.0, 1.0);
        }

        protected override double ValueToFraction(double value, double min, double max)
        {
            if (value <= 0)
                return double.NaN;
            return (Math.Log10(value) - Math.Log10(min)) / (Math.Log10(max) - Math.Log10(min));
        }

        protected override double FractionToValue(double fraction, double min, double max)
        {
            return Math.Pow(10.0, Math.Log10(min) + fraction * (Math.Log10(max) - Math.Log10(min)));
        }

        protected override IEnumerable<double> GetTickValues(double min, double max)
        {
            for (double tick = Math.Pow(10.0, Math.Ceiling(Math.Log10(min))); tick <= max; tick *= 10.0)
                yield return tick;
        }
    }
}
