/*
 * Modal dialog that edits a logic action property callers can set and read.
 */
using System.Windows.Forms;

namespace CalMAN_Workflow
{
    public interface ILogicActionCreator
    {
        DialogResult ShowDialog();

        ActionLogicBaseProperty ActionProperty { get; set; }
    }
}
