using System.Windows.Forms;

namespace Cal.CalIO
{
    /// <summary>
    /// Static entry to the application's prompt. Without a prompt, messages are dropped and
    /// questions answer None.
    /// </summary>
    public static class UI_IUserInteraction
    {
        public static IUserInteraction Prompt { get; set; }

        public static void ShowUserMessage(string message, string caption = "", MessageBoxIcon boxIcon = MessageBoxIcon.Asterisk)
        {
            // Copied to a local so a change of Prompt on another thread between the test and the
            // call cannot leave it null.
            IUserInteraction prompt = Prompt;
            if (prompt != null)
            {
                prompt.ShowUserMessage(message, caption, boxIcon);
            }
        }

        public static DialogResult GetUserResponse(string message, string caption = "", MessageBoxButtons buttonOptions = MessageBoxButtons.OK, MessageBoxIcon boxIcon = MessageBoxIcon.Asterisk)
        {
            IUserInteraction prompt = Prompt;
            if (prompt == null)
            {
                // Callers get None when there is no prompt and must treat it as no answer.
                return DialogResult.None;
            }
            return prompt.GetUserResponse(message, caption, buttonOptions, boxIcon);
        }
    }
}
