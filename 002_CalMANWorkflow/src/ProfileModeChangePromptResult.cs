/*
 * Answers from IProfileModeChangePrompt: Reset, New or Cancel.
 */
namespace CalMAN_Workflow
{
    public enum ProfileModeChangePromptResult
    {
        Reset,
        New,
        Cancel
    }
}
