/*
 * Kinds of data provider, from measurement sets such as grayscale, gamut and cube to hardware,
 * customer, licensing and user records; GS is zero and USER is 22.
 */
namespace CalMAN_Workflow
{
    public enum DataProviderTypes
    {
        GS,
        GAMUT,
        GamutLuminanceRamps,
        GamutSaturationRamps,
        Cube,
        ColorChecker,
        Uniformity,
        HARDWARE_CONNECTIONS,
        METER,
        SOURCE,
        DISPLAY,
        OPTION,
        APP_PREFRENCES,
        COMPANY,
        CALIBRATOR,
        CUSTOMER,
        CLIENT_LOCATION,
        WORKSTATION,
        RECORD_DISPLAY,
        CalibrationRecord,
        LICENSING,
        DATETIME,
        USER
    }
}
