namespace Cal.CalIO
{
    /// <summary>
    /// Full grey calibration where the display's adjustment points are not the measured levels:
    /// gamma first, then white balance.
    /// </summary>
    public class GrayscaleFull_UnAligned_Cal : DisplayCommand
    {
        public GrayscaleFull_UnAligned_Cal(XYZ_CalDataSet data, DisplayHardwareResponse display, IOptions options, double deltaETarget, DeltaEFormulas formula)
            : base(display, data, options, deltaETarget, formula)
        {
        }

        protected override void Calibrate(CalContext context)
        {
            AdjustGamma(context, Options.Gamma);
            BalanceWhite(context, 1);
        }
    }
}
