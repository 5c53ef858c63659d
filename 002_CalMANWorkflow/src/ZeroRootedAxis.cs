/*
 * Axis that always starts at 0. Its Auto-mode maximum is snapped to a list of preferred values or
 * stepped above the largest of them, while manual mode keeps the starting maximum. DoSetAxisScale
 * stores the snapped value and ScaleMax only reads it.
 */
using System;
using System.Linq;

namespace CalMAN_Workflow
{
    public class ZeroRootedAxis : BasicAxis
    {
        private double noScalingMax;
        private double scaleMax; //scalemin always zero.
        private double[] stepDownVals;
        private double incrementsAboveMax;

        public ZeroRootedAxis(double startingMax)
        {
            noScalingMax = startingMax;
            // This runs ResetAxisScale while no list is set, so scaleMax becomes the starting
            // value; the next line sets it anyway, covering a startingMax of 0 where no reset
            // happens.
            MeasuredMaxValue = startingMax;
            scaleMax = startingMax;
        }

        /// <summary>
        /// Changing the list or the increment does not recompute; it takes effect at the next
        /// measured-value update.
        /// </summary>
        public double[] StepDownValues
        {
            get { return stepDownVals; }
            set { stepDownVals = value; }
        }

        public double IncrementsAboveMax
        {
            get { return incrementsAboveMax; }
            set { incrementsAboveMax = value; }
        }

        
        #region scaling2

        public override double ScaleMin
        {
            get { return 0; }
        }

        public override double ScaleMax
        {
            get {
                bool isAuto = false;
                if (AxisProp != null)
                {
                    isAuto = AxisProp.CurrentMode == AxisMode.Auto;
                }

                if (isAuto)
                {
                    //Calculated an auto-range
                    return scaleMax;
                }

                return noScalingMax;
            }
        }

        protected override void DoSetAxisScale()
        {
            double tempMax = MeasuredMaxValue;
            bool isAboveMaxVal = false;

            if (StepDownValues != null) 
            {
                // Sorts the caller's array in place into descending order; the list must not be
                // empty, since its first entry is read next.
                Array.Sort(StepDownValues);
                Array.Reverse(StepDownValues);

                if (MeasuredMaxValue > StepDownValues[0])
                {
                    // Steps up from the largest value: a list of 10, 20, 50 with increment 25 and
                    // measured 80 goes 50, 75, 100. Without a positive increment the measured
                    // maximum is used as is.
                    if (IncrementsAboveMax > 0)
                    {
                        tempMax = StepDownValues[0];
                        while (tempMax < MeasuredMaxValue)
                        {
                            tempMax += IncrementsAboveMax;
                        }
                    }

                    isAboveMaxVal = true;
                }

                if (!isAboveMaxVal)
                {
                    for (int idx=0; idx < StepDownValues.Length-1; idx++)
                    {
                        // Takes the upper value of the first pair strictly around the measured
                        // maximum (30 gives 50), or the smallest value when the maximum is below
                        // all of them (5 gives 10); a value equal to a list entry matches no pair
                        // and is kept as measured.
                        if (MeasuredMaxValue < StepDownValues[idx] &&
                            MeasuredMaxValue > StepDownValues[idx + 1])
                        {
                            tempMax = StepDownValues[idx];
                            break;
                        }
                        else if (idx == StepDownValues.Length - 2 &&
                                    MeasuredMaxValue < StepDownValues[idx +1])
                        {
                            tempMax = StepDownValues[idx + 1];
                        }
                    }
                }
            }

            scaleMax = tempMax;
        }
        #endregion scaling2
    }
}
