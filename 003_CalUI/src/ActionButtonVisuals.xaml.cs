/*
 * Handles the control's button click by forwarding it to the ActionButtonWindow set as its
 * DataContext, together with whether Shift is held; any other DataContext makes the click do
 * nothing.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CalMAN_Workflow;

namespace CalUI {
    /// <summary>
    /// Interaction logic for ActionButtonVisuals.xaml
    /// </summary>
    public partial class ActionButtonVisuals : UserControl {
        public ActionButtonVisuals() {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e) {
            ActionButtonWindow btnWindow = DataContext as ActionButtonWindow;

            // Holding Shift while clicking sets the flag that is passed on as disableConfirm.
            bool disableConfirm = (Keyboard.Modifiers & ModifierKeys.Shift) > 0;

            if (btnWindow != null) {
                btnWindow.ActionButton_Click(disableConfirm);
            }
        }
    }
}
