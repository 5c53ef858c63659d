/*
 * Modal editor that exposes the ReportSourcesManager it works on.
 */
using System.Windows.Forms;

namespace CalMAN_Workflow
{
    public interface IReportSourcesEditor
    {
        ReportSourcesManager SourcesManager { get; }
        DialogResult ShowDialog();
    }
}
