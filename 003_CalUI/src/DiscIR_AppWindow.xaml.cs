/*
 * A dialog window that makes the application's main window its owner when it is built, and closes
 * itself when its Close button is clicked.
 */
using System.Windows;
using System.Windows.Controls;

namespace CalUI
{
    /// <summary>
    /// Interaction logic for DiscIR_AppWindow.xaml
    /// </summary>
    public partial class DiscIR_AppWindow : Window
    {

        public DiscIR_AppWindow()
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;
        }

        #region event handlers
        private void Close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        
        #endregion
    }

}
