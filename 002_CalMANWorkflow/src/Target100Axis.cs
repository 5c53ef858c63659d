/*
 * Target axis centred on 100 with a manual half-span of 20; DoSetAxisScale sizes the Auto
 * half-span from the measured value farthest from 100.
 */
using System;

namespace CalMAN_Workflow
{
    public class Target100Axis : TargetAxis
    {
        public Target100Axis()
            : base(20, 100.0)
        { }

        #region scaling2
        protected override void DoSetAxisScale()
        {
            double w = Math.Abs(100 - _MeasuredMinValue) > Math.Abs(100 - _MeasuredMaxValue) ?
                    Math.Abs(100 - _MeasuredMinValue) : Math.Abs(100 - _MeasuredMaxValue);
            int _scaleIncrement;
            if (w > 10)
            {
                _scaleIncrement = 10;
            }
            else
            {
                _scaleIncrement = 5;
            }

            // Rounds the whole-number distance up to a step: measured 92 to 113 gives distance 13,
            // step 10 and half-span 20; distance 3 gives step 5 and half-span 5, the minimum.
            int _dependantScale = (int)(Math.Ceiling(Math.Ceiling(w) / _scaleIncrement)) * _scaleIncrement;

            if (_dependantScale < 5)
            {
                _dependantScale = 5;
            }

            ScaleIncrement = _scaleIncrement;
            dependantScale = _dependantScale;
        }
        #endregion scaling2
    }
}
