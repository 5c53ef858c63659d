/*
 * Modes for IConfingPanel.PanelMode: workflow basic or advanced, app colour, app preferences.
 */
namespace CalMAN_Workflow
{
    public enum PreferencesPanelModes
    {
        WorkflowBasic, WorkflowAdvanced, AppColor, AppPref
    }
}
