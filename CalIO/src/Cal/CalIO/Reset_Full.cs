namespace Cal.CalIO
{
    /// <summary>
    /// Resets the display's whole display to its defaults.
    /// </summary>
    public class Reset_Full : DisplayResetCommand
    {
        public Reset_Full(DisplayHardwareResponse display)
            : base(display, null)
        {
        }
    }
}
