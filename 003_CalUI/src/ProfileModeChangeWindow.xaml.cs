using System.Windows;
using CalMAN_Workflow;

namespace CalUI
{
    /// <summary>
    /// Asks what to do when the meter mode of a profile changes: reset the profile, make a new one, or
    /// cancel (also when the window is closed).
    /// </summary>
    public partial class ProfileModeChangeWindow : Window, IProfileModeChangePrompt
    {
        public ProfileModeChangeWindow()
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;
            PromptResult = ProfileModeChangePromptResult.Cancel;
        }

        public ProfileModeChangePromptResult PromptResult { get; private set; }

        public new System.Windows.Forms.DialogResult ShowDialog()
        {
            return Util.Convert_WPF_ShowDiaglog(base.ShowDialog());
        }

        private void Reset_Click(object sender, RoutedEventArgs e)
        {
            PromptResult = ProfileModeChangePromptResult.Reset;
            DialogResult = true;
        }

        private void New_Click(object sender, RoutedEventArgs e)
        {
            PromptResult = ProfileModeChangePromptResult.New;
            DialogResult = true;
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            PromptResult = ProfileModeChangePromptResult.Cancel;
            DialogResult = false;
        }
    }
}
