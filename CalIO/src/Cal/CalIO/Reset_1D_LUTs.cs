namespace Cal.CalIO
{
    /// <summary>
    /// Resets the display's 1D LUT (gains, offsets, gamma) to its defaults.
    /// </summary>
    public class Reset_1D_LUTs : DisplayResetCommand
    {
        public Reset_1D_LUTs(DisplayHardwareResponse display)
            : base(display, "1D")
        {
        }
    }
}
