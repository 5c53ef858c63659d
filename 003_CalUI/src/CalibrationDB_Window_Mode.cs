/*
 * Enumerates the modes a calibration database window can be in; UnSet is zero, the default value.
 */
namespace CalUI
{
    public enum CalibrationDB_Window_Mode
    {
        UnSet,
        CloseMainWindow,
        StartSession,
        SaveSession,
        IdentityMode,
        CalibratorMode,
        ClientMode,
        LocationMode,
        WorkstationMode,
        DisplayMode,
        FindSession,
        LastMode
    }
}
