namespace Cal.CalIO
{
    /// <summary>
    /// Resets the display's ICC profile to its defaults.
    /// </summary>
    public class Reset_ICC : DisplayResetCommand
    {
        public Reset_ICC(DisplayHardwareResponse display)
            : base(display, "ICC")
        {
        }
    }
}
