/*
 * Main window, bound to a view model that is given the window itself.
 */
using System.Windows;
using SyriTix.View_Models;

namespace SyriTix.Windows
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            this.InitializeComponent();

            this.DataContext = new MainWindowVM(this);
        }

        private void tiXmlView_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // If the XML view tab becomes hidden while selected, selection moves to the general
            // settings tab.
            if (tiXmlView.Visibility != Visibility.Visible && tiXmlView.IsSelected)
                tiGeneralSettings.IsSelected = true;
        }
    }
}
