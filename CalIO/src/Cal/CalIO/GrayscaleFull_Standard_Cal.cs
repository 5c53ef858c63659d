namespace Cal.CalIO
{
    /// <summary>
    /// Full grey calibration where the display's adjustment points sit on the measured levels:
    /// white balance, gamma, and white balance again.
    /// </summary>
    public class GrayscaleFull_Standard_Cal : DisplayCommand
    {
        public GrayscaleFull_Standard_Cal(DisplayHardwareResponse display, XYZ_CalDataSet data, IOptions options, double deltaETarget, DeltaEFormulas formula)
            : base(display, data, options, deltaETarget, formula)
        {
        }

        protected override void Calibrate(CalContext context)
        {
            BalanceWhite(context, 1);
            AdjustGamma(context, Options.Gamma);
            BalanceWhite(context, 1);
        }
    }
}
