using System.ComponentModel;
using System.Windows;
using CalMAN_Workflow;

namespace CalUI
{
    /// <summary>
    /// The free-floating pattern window of the application: it shows the pattern control of the
    /// application's pattern view model. It is made once and shown again, so closing only hides it.
    /// </summary>
    public class FloatingPatternWindow : Window
    {
        public FloatingPatternWindow(AppContext appContext)
        {
            PatternVM = new FloatingPatternWindowVM(appContext);
            Width = 640;
            Height = 480;
            Content = new PatternWindowControl() { DataContext = PatternVM };
        }

        public FloatingPatternWindowVM PatternVM { get; private set; }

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
