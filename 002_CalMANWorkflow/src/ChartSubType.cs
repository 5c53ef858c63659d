/*
 * Enumerates chart subtypes, covering delta E formulas, per-channel gamma and log plots, colour
 * spaces, and settings or editor panels. Members take implicit values from NOSUBTYPE at 0 to
 * CIE_ChromEtc at 58, so inserting one shifts every later value.
 */
namespace CalMAN_Workflow
{
    public enum ChartSubType
    {
        /// <summary>
        /// Being zero, this is the value a default-initialised ChartSubType holds.
        /// </summary>
        NOSUBTYPE,
        DE1976,
        DE1976_LAB,
        DE1994,
        DE2000,
        DEUV,
        MAX,
        DELTAL,
        DELTAC,
        DELTAH,
        METERSETTINGS,
        DARKCAL,
        SOURCESETTINGS,
        DISPLAYSETTINGS,
        LUMINANCE,
        POINT,
        ABSOLUTE_POINT,
        JND,
        DE_JND,
        D_GSDF,
        JND_DDL,
        BRIGHTNESS,
        CONTRAST,
        UV,
        XY,
        AB,
        LUV,
        XYZ,
        RGB_Linear,
        RGB_Stimulus,
        RGB_ADJUST,
        DISPLAYCONTROLS,
        CMS,
        CUBE_LUT,
        PROFILE_EDITOR,
        COLOR_EDITOR,
        REMOTE_EDITOR,
        ICC_Creator,
        OPTIONSETTINGS,
        MISCELLANEOUS,
        PREFERENCES,
        LICENSE,
        LOGGING,
        CieLab,
        CieLUV,
        CIE31xyL,
        uvLuminance,
        RedGamma,
        GreenGamma,
        BlueGamma,
        GrayLog,
        RedLog,
        GreenLog,
        BlueLog,
        AllGammaOnly,
        Group_Gamut,
        Gamut_3D,
        Group_Gamma,
        CIE_ChromEtc
    }
}
