/*
 * Modal dialog, created by IUI_Provider.NewAutoCalSetupWindow, exposing a MasterAutoCalSetting.
 */
using System.Windows.Forms;

namespace CalMAN_Workflow
{
    public interface IAutoCalSetupWindow
    {
        DialogResult ShowDialog();

        MasterAutoCalSetting AutoCalSettings { get; }
    }
}
