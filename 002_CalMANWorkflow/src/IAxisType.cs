/*
 * Chart axis model: scale bounds, measured minimum and maximum set together through
 * SetMeasuredMinMax, an optional tick, and an event for changed recommended values.
 */
using System;

namespace CalMAN_Workflow
{
    public interface IAxisType
    {
        event System.EventHandler RecomendedAxisValuesChanged;
        Double ScaleMin { get; }
        Double ScaleMax { get; }

        Double MeasuredMinValue { get; }
        Double MeasuredMaxValue { get; }
        void SetMeasuredMinMax(Double min, Double max);
        Double? Tick { get; set; }

        AxisProperty AxisProp { get; set; }
    }
}
