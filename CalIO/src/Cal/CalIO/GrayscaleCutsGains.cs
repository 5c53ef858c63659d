namespace Cal.CalIO
{
    /// <summary>
    /// Two-point grey calibration: the gains bring white (the last point) to the target white;
    /// then both points are read again.
    /// </summary>
    public class GrayscaleCutsGains : DisplayCommand
    {
        private readonly MeasureDataPoint first;
        private readonly MeasureDataPoint last;

        public GrayscaleCutsGains(MeasureDataPoint first, MeasureDataPoint last, DisplayHardwareResponse display, IOptions options, double deltaETarget, DeltaEFormulas formula)
            : base(display, null, options, deltaETarget, formula)
        {
            this.first = first;
            this.last = last;
        }

        protected override void Calibrate(CalContext context)
        {
            BalanceWhite(context, last.StimulusPercent);
            foreach (MeasureDataPoint point in new[] { first, last })
            {
                double[] xyz = Read(context, point.Red_StimulusPercent, point.Green_StimulusPercent, point.Blue_StimulusPercent);
                point.SetMeasurement(xyz[0], xyz[1], xyz[2]);
            }
        }
    }
}
