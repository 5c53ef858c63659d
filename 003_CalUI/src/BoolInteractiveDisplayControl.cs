/*
 * Wraps a BoolDisplayControl for the interactive display and shows it as a check box whose checked
 * state is bound, through this wrapper, to the wrapped control's value.
 */
using System.Windows.Controls;
using Cal.CalIO;
using System.Windows.Data;

namespace CalUI
{
    public class BoolInteractiveDisplayControl : CalMAN_Workflow.BaseInteractiveDisplayControl
    {
        #region membervariables
        private BoolDisplayControl boolControl;
        #endregion
        public BoolInteractiveDisplayControl(BoolDisplayControl control)
            : base(control)
        {
            boolControl = control;
            this.ControlType = Cal.CalIO.DisplayControlTypes.Bool;
        }

        /// <summary>
        /// Reads and writes go straight to the wrapped control, and this class raises no change
        /// notice of its own.
        /// </summary>
        public bool BoolValue
        {
            get
            {
                return boolControl.BoolValue;
            }
            set
            {
                boolControl.BoolValue = value;
            }
        }
        public override object GetVisuals()
        {
            CheckBox boolControl = new CheckBox();
            boolControl.SetBinding(CheckBox.IsCheckedProperty, new Binding ("BoolValue"){Source=this});
            return boolControl;
        }
    }
}
