/*
 * A window hosting a GamutTargetEditor, exposed through TargetEditor. It is owned by the
 * application's main window and closes from its Close button.
 */
using System.Windows;
using System.Windows.Controls;

namespace CalUI
{
    /// <summary>
    /// Interaction logic for GamutTargetEditorAppWindow.xaml
    /// </summary>
    public partial class GamutTargetEditorAppWindow : Window
    {
        public GamutTargetEditorAppWindow()
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;
        }
        public GamutTargetEditor TargetEditor
        {
            get
            {
                return this.targetEditor;
            }
        }
        #region event handlers
        private void Close_Click(object sender, RoutedEventArgs e)
        {
            // Clearing the editor's DataContext before closing drops its bindings to the data it
            // was showing.
            TargetEditor.DataContext = null;
            Close();
        }
        #endregion
    }

}
