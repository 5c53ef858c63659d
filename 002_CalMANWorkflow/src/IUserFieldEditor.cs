/*
 * Modal editor for the user fields of its IUserFieldSource data context.
 */
using System.Windows.Forms;

namespace CalMAN_Workflow
{
    public interface IUserFieldEditor
    {
        IUserFieldSource DataContext { get; set; }
        DialogResult ShowDialog();
    }
}
