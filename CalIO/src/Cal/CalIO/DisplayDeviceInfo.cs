namespace Cal.CalIO
{
    /// <summary>
    /// Adds nothing to the hardware info; it only types the info as a display's.
    /// </summary>
    public class DisplayDeviceInfo : HardwareDeviceInfo
    {
        public DisplayDeviceInfo(string key, int value, string manufacture, string model)
            : base(key, value, manufacture, model)
        {
        }
    }
}
