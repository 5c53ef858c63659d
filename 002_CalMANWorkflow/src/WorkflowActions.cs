/*
 * Workflow commands for navigation, loading, saving, clearing, reports, design mode and user
 * fields; NOACTION is zero and the default, and SetUserField is 16.
 */
namespace CalMAN_Workflow
{
    public enum WorkflowActions
    {
        NOACTION,
        NEXT,
        PREVIOUS,
        NextTab,
        PreviousTab,
        NAMED,
        LOAD,
        SAVE_DATA,
        SAVE_DATA_NOPROMPT,
        CLEAR_DATA,
        SAVE_WORKFLOW,
        GENERATE_REPORT,
        NEXT_WORKSTATION_DISPLAY,
        GET_LAYOUT_HELP,
        SET_APP_MODE,
        TOGGLE_DESIGN_MODE,
        SetUserField
    }
}
