/*
 * Identifies workflow images: user-defined, default and empty slots, meter and display action
 * buttons, navigation, logo, placeholders and read button states. IUI_Provider.GetDefaultImage
 * takes one to look up a default image.
 */
namespace CalMAN_Workflow
{
    public enum WorkflowImageTypes
    {
        /// <summary>
        /// Explicitly zero; later members count up by one, so BUTTON_DEFAULT is 1 and Editor is 29,
        /// and inserting a member shifts every later value.
        /// </summary>
        USER_DEFINED = 0,
        BUTTON_DEFAULT,
        EMPTY_LEFT,
        EMPTY_RIGHT,
        METER_READALL,
        METER_READGAMUT,
        METER_READGRAYSCALE,
        METER_READSPECTRUM,
        METER_READCONTINUOUS,
        METER_READSINGLE,
        METER_READSINGLEGRAYSCALE,
        METER_READSINGLEGAMUT,
        METER_READSINGLESPECTRUM,
        METER_STOP,
        HELP,
        DISPLAY_COMMIT,
        DISPLAY_AUTOCAL,
        WORKFLOW_NEXT,
        WORKFLOW_PREVIOUS,
        COMPANY_LOGO,
        MISSING_IMAGE,
        NO_IMAGE,
        Read_All_Highlight,
        Read_All_Selected,
        Read_All_Selected_Highlight,
        Read_Patch_Highlight,
        Read_Patch_Selected,
        Read_Patch_Selected_Highlight,
        Delete,
        Editor
    }
}
