namespace Cal.CalIO
{
    /// <summary>
    /// Resets the display's colour management to its defaults.
    /// </summary>
    public class Reset_CMS : DisplayResetCommand
    {
        public Reset_CMS(DisplayHardwareResponse display)
            : base(display, "CMS")
        {
        }
    }
}
