/*
 * Modal image editor, created by IUI_Provider.NewWorkflowImageEditor for a workflow.
 */
using System.Windows.Forms;

namespace CalMAN_Workflow
{
    public interface IWorkflowImageEditor
    {
        DialogResult ShowDialog();
    }
}
