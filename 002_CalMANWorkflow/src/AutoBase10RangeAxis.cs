/*
 * Bounds an axis by the measured range, snapping the minimum down and the maximum up to powers of
 * ten except in Auto mode, where the measured values are returned as they stand. Both bounds are
 * computed on every read.
 */
using System;
using System.Linq;

namespace CalMAN_Workflow
{
    public class AutoBase10RangeAxis : BasicAxis
    {
        private double _AbsoluteMin;

        public AutoBase10RangeAxis(double AbsoluteMin)
        {
            // Keeps the lower bound positive so Log10 in GetBase10 stays finite; the floor is the
            // smallest power of ten at or above double.Epsilon.
            _AbsoluteMin = Math.Max(AbsoluteMin, GetBase10(double.Epsilon, true));
        }

        #region scaling2

        public override double ScaleMin
        {
            get
            {
                double modMinVal = Math.Max(MeasuredMinValue, _AbsoluteMin);
                if (AxisProp.CurrentMode == AxisMode.Auto)
                {
                    return modMinVal;
                }
                return GetBase10(modMinVal, false);
            }
        }

        public override double ScaleMax
        {
            get
            {
                if (AxisProp.CurrentMode == AxisMode.Auto)
                {
                    return MeasuredMaxValue;
                }
                return GetBase10(MeasuredMaxValue, true);
            }
        }

        /// <summary>
        /// Rounds through the base-10 exponent: for 250, Log10 is about 2.4, so the ceiling gives
        /// 1000 and the floor gives 100; an exact power such as 100 comes back unchanged.
        /// </summary>
        private double GetBase10(double val, bool doCeiling)
        {
            double logVal = Math.Log10(val);
            int base10;
            if (doCeiling)
            {
                base10 = (int)Math.Ceiling(logVal);
            }
            else
            {
                base10 = (int)Math.Floor(logVal);
            }
            return Math.Pow(10, base10);
        }

        protected override void DoSetAxisScale()
        {
        }

        #endregion scaling2
    }
}
