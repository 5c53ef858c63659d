/*
 * Supplies the blank entry among interactive display controls: it tags itself with the Blank
 * control type and draws only a text block holding a single space.
 */
using System.Windows.Controls;
using Cal.CalIO;

namespace CalUI
{
    public class BlankInteractiveDisplayControl : CalMAN_Workflow.BaseInteractiveDisplayControl
    {
        public BlankInteractiveDisplayControl(DynamicControl control)
            : base(control)
        {
            this.ControlType = Cal.CalIO.DisplayControlTypes.Blank;
        }

        public override object GetVisuals()
        {
            return new TextBlock() { Text = " " };
        }
    }
}
