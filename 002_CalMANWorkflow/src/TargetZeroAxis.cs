/*
 * Target axis centred on 0, with a manual half-span of 50 unless one is given; Auto mode sizes the
 * half-span from the largest absolute measured value.
 */
using System;

namespace CalMAN_Workflow
{
    public class TargetZeroAxis : TargetAxis
    {
        public TargetZeroAxis(double defaultScale) 
            : base(defaultScale, 0.0)
        { }

        public TargetZeroAxis()
            : base(50.0, 0.0)
        { }

        #region scaling2
        protected override void DoSetAxisScale()
        {
            double w = Math.Abs(_MeasuredMinValue) > Math.Abs(_MeasuredMaxValue) ?
                Math.Abs(_MeasuredMinValue) : Math.Abs(_MeasuredMaxValue);

            int _scaleIncrement;
            if (w > 10)
            {
                _scaleIncrement = 10;
            }
            else
            {
                _scaleIncrement = 2;
            }

            // Measured -7 to 3 gives 7, step 2 and half-span 8; a value of 0.5 rounds up to 1 and
            // then to 2, which is raised to the minimum of 4.
            int _dependantScale = (int)(Math.Ceiling((Math.Ceiling(w) / _scaleIncrement))) * _scaleIncrement;

            if (_dependantScale < 4)
            {
                _dependantScale = 4;
            }

            ScaleIncrement = _scaleIncrement;
            dependantScale = _dependantScale;
        }

        #endregion scaling2
    }
}
