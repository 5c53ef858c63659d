/*
 * WPF dialog owned by the application's main window, so it stays above that window. ShowDialog
 * hides the WPF version and returns a Windows Forms DialogResult converted by Util from WPF's
 * nullable bool. The interface's DataContext reads and writes the window's own DataContext.
 */
using CalMAN_Workflow;
using System.Windows;
using System.Windows.Controls;


namespace CalUI
{
    /// <summary>
    /// Interaction logic for PromptTitleConfirm.xaml
    /// </summary>
    public partial class PromptTitleConfirm : Window, IPromptTitleConfirm
    {
        public PromptTitleConfirm() 
        {
            InitializeComponent();
            this.Owner = Application.Current.MainWindow;
        }

        /// <summary>
        /// Closes the dialog
        /// </summary>
        private void Close(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        public new System.Windows.Forms.DialogResult ShowDialog()
        {
            bool? result = base.ShowDialog();
            return Util.Convert_WPF_ShowDiaglog(result);
        }

        object IPromptTitleConfirm.DataContext
        {
            get { return this.DataContext; }
            set { this.DataContext = value; }
        }
    }
}
