/*
 * Centres a target axis on the midpoint of a target range and sizes its half-span from the
 * measured values in steps of 0.5 or 0.1. In manual mode the half-span still grows enough to show
 * the target range plus padding on both sides.
 */
using System;
using System.Linq;

namespace CalMAN_Workflow
{
    public class RangeTargetAxis : TargetAxis
    {
        public RangeTargetAxis(double defaultTarget, double fixedScaleRange, double minTargetPadding)
            : base (fixedScaleRange, defaultTarget)
        { 
            TargetRangeMin = defaultTarget;
            TargetRangeMax = defaultTarget;

            rangeSpread = 0;

            this.minTargetPadding = minTargetPadding;
        }

        protected override double DependantScaleNoAuto
        {
            get
            {
                double n = base.DependantScaleNoAuto;
                // Half the width of the padded target range: range 2 to 4 with padding 0.5 gives
                // (4.5 - 1.5) / 2 = 1.5, so a fixed half-span of 1 grows to 1.5 and the axis runs
                // from 1.5 to 4.5.
                double s = Math.Max(n,
                    ((TargetRangeMax + minTargetPadding) - (TargetRangeMin - minTargetPadding)) / 2);
                return s;
            }
        }

        public double TargetRangeMin { get; private set; }
        public double TargetRangeMax { get; private set; }

        public void SetTargetRangeMinMax(double min, double max)
        {
            TargetRangeMin = min;
            TargetRangeMax = max;

            SetTarget();
        }

        #region target coupling
        protected void SetTarget()
        {
            // The target is the midpoint when max is at least min; an infinite spread is capped at
            // half of double.MaxValue.
            rangeSpread = Math.Abs(TargetRangeMax - TargetRangeMin);

            if (double.IsInfinity(rangeSpread))
            {
                rangeSpread = Double.MaxValue / 2;
            }

            target = TargetRangeMin + rangeSpread / 2;

            ResetAxisScale();
        }

        private double rangeSpread;
        private double minTargetPadding;

        #endregion target coupling

        #region scaling2
        protected override void DoSetAxisScale()
        {
            double w = Math.Max(Math.Abs(target - _MeasuredMinValue),
                Math.Abs(target - _MeasuredMaxValue));

            decimal _scaleIncrement;
            if (w > 0.5)
            {
                _scaleIncrement = (decimal)0.5;
            }
            else
            {
                _scaleIncrement = (decimal)0.1;
            }

            // The step is chosen before this check, so a NaN distance uses 0.1; invalid distances
            // fall back to the target range half-width.
            if (double.IsNaN(w) || double.IsInfinity(w) ||
                w == double.MaxValue || w == double.MinValue)
            {
                w = Math.Max(Math.Abs(target - TargetRangeMin),
                    Math.Abs(target - TargetRangeMax));
            }

            // Decimal keeps 0.1 steps exact, and w must fit in decimal. Distance 1.3 uses step
            // 0.5: 2.6 rounds up to 3, giving 1.5. Distance 0.05 gives 0.1, which is raised to the
            // 0.2 minimum.
            decimal _dependantScale =
                (decimal)Math.Ceiling((double)((decimal)w / _scaleIncrement)) * _scaleIncrement;

            if (_dependantScale < (decimal)0.2)
            {
                _dependantScale = (decimal)0.2;
            }

            ScaleIncrement = (double)_scaleIncrement;

            dependantScale = (double)_dependantScale;
        }

        #endregion scaling2
    }
}
