using System.Windows.Forms;

namespace Cal.CalIO
{
    /// <summary>
    /// Shows messages and questions from the IO layer to the user; the application supplies it.
    /// </summary>
    public interface IUserInteraction
    {
        void ShowUserMessage(string message, string caption = "", MessageBoxIcon boxIcon = MessageBoxIcon.Asterisk);

        DialogResult GetUserResponse(string message, string caption = "", MessageBoxButtons buttonOptions = MessageBoxButtons.OK, MessageBoxIcon boxIcon = MessageBoxIcon.Asterisk);
    }
}
