/*
 * Shared base for axes symmetric about a target. The bounds are the target plus and minus a
 * half-span, taken in Auto mode from dependantScale, which the subclass's DoSetAxisScale sets, and
 * otherwise from DependantScaleNoAuto; a missing AxisProp counts as manual.
 */
namespace CalMAN_Workflow
{
    public abstract class TargetAxis : BasicAxis
    {
        protected double ScaleIncrement;
        protected double target, dependantScale;
        protected virtual double DependantScaleNoAuto { get; private set; }
        public double AbsoluteMin { get; set; }

        public TargetAxis(double noAutoScale, double scaleTarget)
        {
            target = scaleTarget;

            DependantScaleNoAuto = noAutoScale;
            // Auto mode starts with the manual half-span, so the bounds are defined before the
            // first DoSetAxisScale.
            dependantScale = noAutoScale;

            // NaN turns the lower clamp off.
            AbsoluteMin = double.NaN;
        }

        #region scaling2
        public override double ScaleMin
        {
            get
            {
                double min;

                bool isAuto = false;
                if (AxisProp != null)
                {
                    isAuto = AxisProp.CurrentMode == AxisMode.Auto;
                }

                if (isAuto)
                {
                    //Calculated an auto-range
                    min = target - dependantScale;
                }
                else
                {
                    min = target - DependantScaleNoAuto;
                }

                // Only the lower bound is clamped: target 0, half-span 50 and AbsoluteMin 0 give 0
                // to 50 instead of -50 to 50.
                if(!double.IsNaN(AbsoluteMin) && min < AbsoluteMin)
                {
                    min = AbsoluteMin;
                }

                return min;
            }
        }

        public override double ScaleMax
        {
            get
            {
                bool isAuto = false;
                if (AxisProp != null)
                {
                    isAuto = AxisProp.CurrentMode == AxisMode.Auto;
                }

                if (isAuto)
                {
                    //Calculated an auto-range
                    return target + dependantScale;
                }

                //std range.
                return target + DependantScaleNoAuto;
            }
        }
        #endregion scaling2
    }
}
