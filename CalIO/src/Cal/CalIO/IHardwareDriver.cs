namespace Cal.CalIO
{
    /// <summary>
    /// Finds the devices of one driver; the loader file names the driver's assembly (DEVICES).
    /// A finder returns null when it has no such device.
    /// </summary>
    public interface IHardwareDriver
    {
        IMeterDevice FindMeter();

        IPatternSourceDevice FindSource();

        IDisplayDevice FindDisplay();

        IUIRT_Device FindUIRT();
    }
}
