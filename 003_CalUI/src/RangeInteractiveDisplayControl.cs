/*
 * Presents a RangedDisplayControl as a SliderTextBox. Its value is bound to the base class's
 * ControlValue, and its minimum, maximum and step are bound to read-only views of the wrapped
 * control's limits.
 */
using Cal.CalIO;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace CalUI
{
    public class RangeInteractiveDisplayControl : CalMAN_Workflow.BaseInteractiveDisplayControl
    {
        #region membervariables
        private RangedDisplayControl rangeControl;
        #endregion
        public RangeInteractiveDisplayControl(RangedDisplayControl control)
            : base(control)
        {
            rangeControl = control;
            this.ControlType = Cal.CalIO.DisplayControlTypes.Range;
        }

        /// <summary>
        /// Min, Max and Increment pass straight through to the wrapped control on every read, and
        /// they exist so GetVisuals can bind to them with this wrapper as the source.
        /// </summary>
        public double Min
        {
            get { return rangeControl.Min; }
        }
        public double Max
        {
            get { return rangeControl.Max; }
        }
        public double Increment
        {
            get { return rangeControl.Increment; }
        }
        public override object GetVisuals()
        {
            SliderTextBox sliderTextBox = new SliderTextBox();
            sliderTextBox.SetBinding(SliderTextBox.TheValueProperty, new Binding("ControlValue") { Source = this });
            sliderTextBox.SetBinding(SliderTextBox.MinimumProperty, new Binding("Min") { Source = this });
            sliderTextBox.SetBinding(SliderTextBox.MaximumProperty, new Binding("Max") { Source = this });
            sliderTextBox.SetBinding(SliderTextBox.IncrementProperty, new Binding("Increment") { Source = this });
            return sliderTextBox;
        }
    }
}
