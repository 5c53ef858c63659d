/*
 * Display commands, covering bulk grayscale, gamut and cube writes, auto-calibration, commits and
 * resets; NOACTION is zero and the default, and SetProperty is 19, so inserting a member renumbers
 * those after it.
 */
namespace CalMAN_Workflow
{
    public enum DisplayActions
    {
        NOACTION,
        SETALLGRAYSCALE,
        SETALLGAMUT,
        SETALLGAMUT_SAT,
        SETALLCUBE,
        SET_CUTS_AND_GAINS,
        SET_LUMINANCE,
        AUTO_CAL_CURRENT,
        AUTO_CAL_SET,
        SENDGRAYSCALEDATA,
        SENDGAMUTDATA,
        CREATE_ICC,
        COMMITDISPLAYCONTROLS,
        FullReset,
        RESET_1D,
        RESET_3D,
        RESET_ICC,
        SetDatapointsByKey,
        SetClientProfileID,
        SetProperty
    }
}
