/*
 * Code-behind for a window that loads its XAML, sets the application's main window as its owner,
 * and closes itself from its Close click handler.
 */
using System.Windows;

namespace CalUI
{
    /// <summary>
    /// Interaction logic for PreferencesAppWindow.xaml
    /// </summary>
    public partial class PreferencesAppWindow : Window
    {
        public PreferencesAppWindow()
        {
            InitializeComponent();
            this.Owner = Application.Current.MainWindow;
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
