using System.Windows;
using Cal.CalIO;

namespace CalUI
{
    /// <summary>
    /// The window of the levels editor: its DataContext is a LevelsEditorVM on the loader's level families.
    /// </summary>
    public partial class LevelsEditorAppWindow : Window
    {
        private readonly LevelsEditorVM LevelsVM;

        public LevelsEditorAppWindow(Bootstrapper loader)
        {
            InitializeComponent();
            // Owned by the main window, so it stays in front of it and is minimized and closed
            // along with it.
            Owner = Application.Current.MainWindow;
            // The view model is built before DataContext is set, so bindings see a ready LevelsVM.
            LevelsVM = new LevelsEditorVM(loader);
            DataContext = LevelsVM;
        }

        private void New_Click(object sender, RoutedEventArgs e)
        {
            LevelsVM.AddNewLevelsFamily();
        }

        private void Save_Click(object sender, RoutedEventArgs e)
        {
            LevelsVM.SaveLevelsFamily();
        }

        private void Remove_Click(object sender, RoutedEventArgs e)
        {
            LevelsVM.RemoveCurrentLevel();
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
