/*
 * Holds caller-set fixed bounds for manual mode; in Auto mode the measured range is widened
 * outward to the nearest multiples of ScaledToNearestPadding. A missing AxisProp counts as manual,
 * and both bounds are computed on each read, so DoSetAxisScale is empty.
 */
using System;

namespace CalMAN_Workflow
{
    public class FixedAxis : BasicAxis
    {
        protected double fixedDependantMin, fixedDependantMax;
        protected double scaledDependantMin, scaledDependantMax;
        
        private double scaledPadding;

        public double ScaledToNearestPadding
        {
            get { return scaledPadding; }
            set { scaledPadding = value; }
        }

        public double FixedDependantMin
        {
            get { return fixedDependantMin; }
            set { fixedDependantMin = value; }
        }

        public double FixedDependantMax
        {
            get { return fixedDependantMax; }
            set { fixedDependantMax = value; }
        }

        #region scaling2

        public override double ScaleMax
        {
            get
            {
                bool isAuto = false;
                if (AxisProp != null)
                {
                    isAuto = AxisProp.CurrentMode == AxisMode.Auto;
                }

                // Rounds up to a padding multiple: padding 5 and a measured range of 3 to 17 give
                // 0 to 20, and a value already on a multiple is kept. The padding must be nonzero,
                // since zero makes the result NaN.
                if (isAuto)
                {
                    //Calculated an auto-range
                    return Math.Ceiling(MeasuredMaxValue / scaledPadding) * scaledPadding;
                }
                return fixedDependantMax;
            }
        }

        public override double ScaleMin
        {
            get
            {
                bool isAuto = false;
                if (AxisProp != null)
                {
                    isAuto = AxisProp.CurrentMode == AxisMode.Auto;
                }

                // Mirrors ScaleMax with Floor, so the example range starts at 0.
                if (isAuto)
                {
                    //Calculated an auto-range
                    return Math.Floor(MeasuredMinValue / scaledPadding) * scaledPadding;
                }

                return fixedDependantMin;
            }
        }

        protected override void DoSetAxisScale()
        {
            //Do nothing.
        }
        #endregion scaling2
    }
}
