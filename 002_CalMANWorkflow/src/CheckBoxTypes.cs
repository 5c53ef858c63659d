/*
 * Identifies chart and window checkbox options by number.
 */
namespace CalMAN_Workflow
{
    public enum CheckBoxTypes
    {
        /// <summary>
        /// Numbering starts at 100 and each later member counts up by one, so AUTO_SCALE is 101 and
        /// TRANSPARENT_BACKGROUND is 130; no member is zero, so a default-initialised value matches
        /// none of them.
        /// </summary>
        SHOWTITLE = 100,
        AUTO_SCALE,
        SINGLEPOINT,
        AVERAGE,
        BREAKOUT,
        BACKGROUND,
        BLACKBODY_CURVE,
        GAMUT_OUTLINE,
        AUTOZOOM,
        GRIDLINES,
        INTERACTIVE,
        TRANSPARENT,
        EXPANDPATTERN,
        SHOWSIGNED_dE,
        USE_LOG_SCALE,
        NORMALIZE_Y,
        OBSERVER_CURVES,
        SPD_XYZ,
        TEXT_EDITMODE,
        AUTOSTOP_IO,
        DESIGN_MODE,
        SUPRESS_PATTERN,
        HIDE_DEFAULT_BUTTONS,
        SHOWTARGETLINES,
        INCLUDE_LUMINANCE_ERROR,
        VERIFICATION,
        MATCH_INCLUDES_GAMUT,
        MAXAMIZE_VISUAL_DIFFERENCE,
        SHOW_RGB_DIFFERENCE,
        DARK_BACKGROUND,
        TRANSPARENT_BACKGROUND
    }
}
