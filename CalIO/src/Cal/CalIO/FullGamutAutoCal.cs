using CalAppPlatform;

namespace Cal.CalIO
{
    /// <summary>
    /// Colour management calibration of the primaries and secondaries. A display without colour
    /// management has nothing to adjust; its gamut is read as it is.
    /// </summary>
    public class FullGamutAutoCal : DisplayCommand
    {
        public FullGamutAutoCal(GamutDataSet data, DisplayHardwareResponse display, IOptions options, double deltaETarget, DeltaEFormulas formula)
            : base(display, data, options, deltaETarget, formula)
        {
        }

        protected override void Calibrate(CalContext context)
        {
            if (Display.CMS.CMS_Type == CMS_ControlTypes.None)
            {
                AppLogger.WriteDebugMessage(UI_IO_DebugDevice.AutoCal, Display.DisplayName + " has no colour management; the gamut is only read.");
            }
        }
    }
}
