namespace Cal.CalIO
{
    /// <summary>
    /// Resets the display's 3D LUT to its defaults.
    /// </summary>
    public class Reset_3D_LUT_Direct : DisplayResetCommand
    {
        public Reset_3D_LUT_Direct(DisplayHardwareResponse display)
            : base(display, "3D")
        {
        }
    }
}
