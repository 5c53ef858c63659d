using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using CalMAN_Workflow;

namespace CalUI
{
    /// <summary>
    /// Shows the content of a data field window; the text is read again when the window asks for it.
    /// </summary>
    public partial class DataFieldVisuals : UserControl
    {
        public DataFieldVisuals()
        {
            InitializeComponent();
            DataContextChanged += DataFieldVisuals_DataContextChanged;
        }

        private void DataFieldVisuals_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The handler moves from the old window to the new one, so a replaced window cannot
            // push updates into this control.
            IChangeVisualsRequest oldWindow = e.OldValue as IChangeVisualsRequest;
            IChangeVisualsRequest newWindow = e.NewValue as IChangeVisualsRequest;
            if (oldWindow != null)
                oldWindow.UpdateVisualsRequest -= Window_UpdateVisualsRequest;
            if (newWindow != null)
                newWindow.UpdateVisualsRequest += Window_UpdateVisualsRequest;
        }

        private void Window_UpdateVisualsRequest(object sender, EventArgs e)
        {
            // Only the FieldText Text binding is re-read. This forces the new value even when the
            // source raised no change notification. It is posted so it runs on the control's
            // thread.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                BindingExpression binding = FieldText.GetBindingExpression(TextBlock.TextProperty);
                if (binding != null)
                    binding.UpdateTarget();
            }));
        }
    }
}
