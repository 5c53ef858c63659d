using System.ComponentModel;
using System.Windows;
using CalMAN_Workflow;

namespace CalUI
{
    /// <summary>
    /// The window of the display controls (DDC) of the application's display. It is made once and shown
    /// again, so closing only hides it.
    /// </summary>
    public class UI_DDC_Window : Window
    {
        public UI_DDC_Window(AppContext appContext)
        {
            Width = 420;
            Height = 600;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            Content = new UI_DDC() { DataContext = new UI_DDC_VM(appContext) };
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            if (!e.Cancel && Application.Current != null && Application.Current.MainWindow != null && Application.Current.MainWindow.IsLoaded)
            {
                e.Cancel = true;
                Hide();
            }
        }
    }
}
