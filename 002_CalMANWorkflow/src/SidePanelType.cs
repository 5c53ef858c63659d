/*
 * Side panel contents, as held by IMainUI.RightPanelType.
 */
namespace CalMAN_Workflow
{
    public enum SidePanelType
    {
        PROPERTIES, SETTINGS, HELP
    }
}
