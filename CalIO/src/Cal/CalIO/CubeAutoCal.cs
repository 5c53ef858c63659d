using CalAppPlatform;

namespace Cal.CalIO
{
    /// <summary>
    /// 3D LUT calibration: white luminance first when asked, then the cube's points. A display
    /// without a 3D LUT has nothing to load; its cube is read as it is.
    /// </summary>
    public abstract class CubeAutoCal : DisplayCommand
    {
        private readonly bool adjustWhiteLuminance;

        protected CubeAutoCal(DisplayHardwareResponse display, XYZ_CalDataSet cubeData, IOptions options, bool adjustWhiteLuminance, double deltaETarget, DeltaEFormulas formula, double maxDeltaE)
            : base(display, cubeData, options, deltaETarget, formula)
        {
            this.adjustWhiteLuminance = adjustWhiteLuminance;
            MaxDeltaE = maxDeltaE;
        }

        /// <summary>
        /// Points further off than this are left to the LUT's interpolation (0: none).
        /// </summary>
        public double MaxDeltaE { get; private set; }

        protected override void Calibrate(CalContext context)
        {
            if (adjustWhiteLuminance && Options is BaseOptions && ((BaseOptions)Options).MaxY > 0)
            {
                AdjustLuminance(context, ((BaseOptions)Options).MaxY);
            }
            if (Display.Cube_LUT.NativeIndexes.Length == 0)
            {
                AppLogger.WriteDebugMessage(UI_IO_DebugDevice.AutoCal, Display.DisplayName + " has no 3D LUT; the cube is only read.");
            }
        }
    }
}
