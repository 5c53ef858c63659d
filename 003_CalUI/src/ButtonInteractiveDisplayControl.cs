/*
 * Presents a ButtonDisplayControl as a localized on/off toggle button whose checked state is bound
 * to the base class's numeric ControlValue through an application-wide converter.
 */
using System;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Cal.CalIO;
using System.Windows.Data;

namespace CalUI
{
    public class ButtonInteractiveDisplayControl : CalMAN_Workflow.BaseInteractiveDisplayControl
    {
        #region membervariables
        private ButtonDisplayControl buttonControl;
        #endregion
        public ButtonInteractiveDisplayControl(ButtonDisplayControl control)
            : base(control)
        {
            buttonControl = control;
            this.ControlType = Cal.CalIO.DisplayControlTypes.Button;
        }

        public override object GetVisuals()
        {
            ToggleButton toggle = new ToggleButton();
            toggle.Content = Util.LOC("ON_OFF");
            // The converter is looked up by key in Application.Current.Resources, so that resource
            // must be registered before GetVisuals runs; BindingMode.Default leaves the direction
            // of the binding to the IsChecked property's own metadata.
            toggle.SetBinding(ToggleButton.IsCheckedProperty, new Binding("ControlValue")
            {
                Source = this,
                Converter = (System.Windows.Data.IValueConverter)System.Windows.Application.Current.Resources["DoubleToBoolConverter"],
                Mode = BindingMode.Default
            });
            return toggle;
        }
    }
}
