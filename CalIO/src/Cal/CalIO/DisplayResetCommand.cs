namespace Cal.CalIO
{
    /// <summary>
    /// Resets a group of the display's controls to their defaults (null: all of them).
    /// </summary>
    public abstract class DisplayResetCommand : IOCommand
    {
        private readonly DisplayHardwareResponse display;
        private readonly string group;

        protected DisplayResetCommand(DisplayHardwareResponse display, string group)
        {
            this.display = display;
            this.group = group;
        }

        public override void Execute(CalContext context)
        {
            if (display != null)
            {
                display.Reset(group);
            }
        }
    }
}
