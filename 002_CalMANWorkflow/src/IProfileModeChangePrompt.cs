/*
 * Modal prompt shown on a profile mode change, reporting Reset, New or Cancel.
 */
namespace CalMAN_Workflow
{
    public interface IProfileModeChangePrompt
    {
        System.Windows.Forms.DialogResult ShowDialog();

        ProfileModeChangePromptResult PromptResult { get; }
    }
}
