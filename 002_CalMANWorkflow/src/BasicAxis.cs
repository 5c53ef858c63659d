/*
 * Base for the axis types. It stores the measured range and the AxisProperty, and every change to
 * them runs ResetAxisScale. That lets the subclass recompute in DoSetAxisScale and then raises
 * RecomendedAxisValuesChanged, so listeners read ScaleMin and ScaleMax after the recompute.
 */
using System;

namespace CalMAN_Workflow
{
    public abstract class BasicAxis : IAxisType
    {
        public event EventHandler RecomendedAxisValuesChanged;

        #region scaling2

        public double? _Tick = null;

        protected double _MeasuredMinValue;
        public double MeasuredMinValue
        {
            get
            {
                return _MeasuredMinValue;
            }
            set
            {
                // Assigning the current value does nothing; a NaN always counts as a change
                // because NaN never equals itself.
                if (_MeasuredMinValue != value)
                {
                    _MeasuredMinValue = value;

                    ResetAxisScale();
                }
            }
        }
        protected double _MeasuredMaxValue;
        public double MeasuredMaxValue
        {
            get
            {
                return _MeasuredMaxValue;
            }
            set
            {
                if (_MeasuredMaxValue != value)
                {
                    _MeasuredMaxValue = value;
                    ResetAxisScale();
                }
            }
        }

        public double? Tick
        {
            get
            {
                return _Tick;
            }
            // Unlike the measured values and AxisProp, changing Tick neither resets the scale nor
            // raises the event.
            set
            {
                if (_Tick != value)
                {
                    _Tick = value;
                }
            }
        }

        /// <summary>
        /// DoSetAxisScale must run before the event so handlers see the new scale.
        /// </summary>
        protected void ResetAxisScale()
        {
            DoSetAxisScale();
            OnRecomendedAxisValuesChanged();
        }

        //This must always be implimented so the correct values will be called. 
        protected abstract void DoSetAxisScale();

        public abstract double ScaleMin { get; }

        public abstract double ScaleMax { get; }

        #endregion scaling2

        #region AxisProp

        protected AxisProperty _AxisProp;

        public AxisProperty AxisProp
        {
            get
            {
                return _AxisProp;
            }
            set
            {
                if (AxisProp != value)
                {
                    _AxisProp = value;
                    ResetAxisScale();
                }
            }
        }

        #endregion AxisProp

        /// <summary>
        /// Writes both fields directly so a combined update causes one recompute and one event,
        /// even when neither value changed.
        /// </summary>
        public void SetMeasuredMinMax(double min, double max)
        {
            _MeasuredMinValue = min;
            _MeasuredMaxValue = max;

            ResetAxisScale();
        }

        protected void OnRecomendedAxisValuesChanged()
        {
            // Copying the delegate first keeps the null check and the call on the same handler
            // list.
            EventHandler eh = RecomendedAxisValuesChanged;
            if (eh != null)
            {
                eh(this, new EventArgs());
            }
        }
    }
}
