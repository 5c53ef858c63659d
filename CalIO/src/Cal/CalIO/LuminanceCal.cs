namespace Cal.CalIO
{
    /// <summary>
    /// Brings white to a target luminance with the display's luminance control.
    /// </summary>
    public class LuminanceCal : DisplayCommand
    {
        private readonly double targetY;

        public LuminanceCal(DisplayHardwareResponse display, XYZ_CalDataSet data, double targetY, IOptions options, double deltaETarget, DeltaEFormulas formula)
            : base(display, data, options, deltaETarget, formula)
        {
            this.targetY = targetY;
        }

        protected override void Calibrate(CalContext context)
        {
            AdjustLuminance(context, targetY);
        }
    }
}
