namespace Cal.CalIO
{
    /// <summary>
    /// Colour management calibration at one saturation step of the colours.
    /// </summary>
    public class FullGamutSaturationAutoCal : FullGamutAutoCal
    {
        public FullGamutSaturationAutoCal(GamutDataSet data, DisplayHardwareResponse display, IOptions options, double deltaETarget, DeltaEFormulas formula, double calibrationPoint)
            : base(data, display, options, deltaETarget, formula)
        {
            CalibrationPoint = calibrationPoint;
        }

        /// <summary>
        /// The saturation step (percent) adjusted.
        /// </summary>
        public double CalibrationPoint { get; private set; }
    }
}
