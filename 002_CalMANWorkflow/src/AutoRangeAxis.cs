/*
 * Uses the measured minimum and maximum as the axis bounds unchanged, so DoSetAxisScale has
 * nothing to precompute.
 */
namespace CalMAN_Workflow
{
    public class AutoRangeAxis : BasicAxis
    {
        #region scaling2
        public override double ScaleMin
        {
            get { return MeasuredMinValue; }
        }

        public override double ScaleMax
        {
            get { return MeasuredMaxValue; }
        }

        protected override void DoSetAxisScale()
        {
            
        }
        #endregion scaling2
    }
}
