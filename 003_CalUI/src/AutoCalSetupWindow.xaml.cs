using System.Windows;
using CalMAN_Workflow;

namespace CalUI
{
    /// <summary>
    /// Shows the settings of the auto-calibrations about to run (only those asked for) for a last look
    /// before they start.
    /// </summary>
    public partial class AutoCalSetupWindow : Window, IAutoCalSetupWindow
    {
        public AutoCalSetupWindow(MasterAutoCalSetting settings)
        {
            AutoCalSettings = settings;
            InitializeComponent();
            Owner = Application.Current.MainWindow;
            DataContext = settings;
        }

        public MasterAutoCalSetting AutoCalSettings { get; private set; }

        public new System.Windows.Forms.DialogResult ShowDialog()
        {
            return Util.Convert_WPF_ShowDiaglog(base.ShowDialog());
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
