namespace Cal.CalIO
{
    /// <summary>
    /// Sends the display's changed controls.
    /// </summary>
    public class DoDisplayUpdate : IOCommand
    {
        private readonly DisplayHardwareResponse display;

        public DoDisplayUpdate(DisplayHardwareResponse display)
        {
            this.display = display;
        }

        public override void Execute(CalContext context)
        {
            // Nothing is sent when no display response was given.
            if (display != null)
            {
                display.SendControls();
            }
        }
    }
}
