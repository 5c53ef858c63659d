/*
 * Modal data export tool, created by IUI_Provider.NewDataExportTool for a history and context.
 */
using System.Windows.Forms;

namespace CalMAN_Workflow
{
    public interface IDataExportTool
    {
        DialogResult ShowDialog();
    }
}
