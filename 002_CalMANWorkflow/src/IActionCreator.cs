/*
 * Modal dialog that builds an action and exposes its action string text.
 */
using System.Windows.Forms;

namespace CalMAN_Workflow
{
    public interface IActionCreator
    {
        DialogResult ShowDialog();

        string ActionStringText { get; }
    }
}
