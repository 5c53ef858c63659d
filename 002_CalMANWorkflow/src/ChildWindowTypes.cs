/*
 * Enumerates the kinds of child window, from chart windows such as grayscale, gamut and spectrum
 * to controls, editors, settings panels and tag views. Values are implicit, GRAYSCALE at 0 through
 * Info at 40, so GRAYSCALE is the default and inserting a member renumbers those after it.
 */
namespace CalMAN_Workflow
{
    public enum ChildWindowTypes
    {
        GRAYSCALE,
        JND,
        LUMINANCE,
        GAMMA,
        BRIGHTNESS,
        DELTAE,
        CCT,
        GAMUT_CIE,
        GAMUT_CIE_3D,
        GAMUT_LUMINANCE,
        SPECTRUM,
        COLOR_COMPARATOR,
        UNIFORMITY,
        dE_CrossCheck,
        ECIDS_Check,
        DATAGRID,
        CHART_LEGEND,
        DATAFIELD,
        PATTERN_WINDOW,
        ACTIONBUTTON,
        SLIDER,
        TEXTAREA,
        LABEL,
        DISPLAY_DATAGRID,
        GRAPHIC,
        HARDWARE_SETTINGS,
        PASS_FAIL_LOGIC,
        DISPLAY_MATCHING_TOOL,
        GAMUT_EDITOR,
        METER_PROFILER,
        ICC_CREATOR,
        DISC_IR_EDITOR,
        PREFERENCES,
        LOGGING,
        LICENSING,
        CUSTOMERDATABASE,
        SETTINGS,
        EDITOR,
        TagView,
        TagViewConfig,
        Info
    }
}
