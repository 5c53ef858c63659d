namespace Cal.CalIO
{
    /// <summary>
    /// The dark reading of one meter.
    /// </summary>
    public class DoDarkCalCommand : IOCommand
    {
        private readonly MeterHardwareResponse meter;

        public DoDarkCalCommand(MeterHardwareResponse meter)
        {
            this.meter = meter;
        }

        public override void Execute(CalContext context)
        {
            // A response without a meter makes this command do nothing.
            if (meter.Meter != null)
            {
                meter.Meter.DoDarkCalibration(false, true);
            }
        }
    }
}
