/*
 * Presents a TextDisplayControl as a text box bound to the wrapped control's TextValue, and turns
 * the Return key into a move to the next focusable element.
 */
using System.Windows;
using System.Windows.Controls;
using Cal.CalIO;
using System.Windows.Data;
using System.Windows.Input;

namespace CalUI
{
    public class TextInteractiveDisplayControl : CalMAN_Workflow.BaseInteractiveDisplayControl
    {
        #region memberVariables
        private TextDisplayControl textControl;
        private string _ControlTextValue;
        #endregion
        public TextInteractiveDisplayControl(TextDisplayControl control)
            : base(control)
        {
            textControl = control;
            _ControlTextValue = textControl.TextValue;
            this.ControlType = Cal.CalIO.DisplayControlTypes.Text;
        }
        #region properties
        public string TextValue
        {
            get
            {
                return textControl.TextValue;
            }
            set
            {
                // Writes only when the text differs, so re-entering the same string does not touch
                // the wrapped control.
                if (this.TextValue != value)
                {
                    textControl.TextValue = value;

                }
            }
        }
        #endregion
        #region appeareance
        public override object GetVisuals()
        {
            TextBox textBox = new TextBox();
            // TextBox.Text updates its source on lost focus by default, so typed text reaches
            // TextValue only when focus leaves the box, which the Return handler below triggers.
            textBox.SetBinding(TextBox.TextProperty,new Binding("TextValue") {Source =this});
            textBox.KeyDown += new KeyEventHandler(theBox_KeyDown);
            return textBox;
        }

        void theBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                TraversalRequest tReq = new TraversalRequest(FocusNavigationDirection.Next);
                // Moves focus from whatever element holds keyboard focus, not from the sender. If
                // no UIElement has focus, nothing happens.
                UIElement keyboardFocus = Keyboard.FocusedElement as UIElement;
                if (keyboardFocus != null)
                {
                    keyboardFocus.MoveFocus(tReq);
                }
            }
            
        }
        #endregion
    }
}
