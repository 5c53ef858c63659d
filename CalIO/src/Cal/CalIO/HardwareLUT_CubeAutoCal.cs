namespace Cal.CalIO
{
    /// <summary>
    /// 3D LUT calibration loaded into the display's own LUT.
    /// </summary>
    public class HardwareLUT_CubeAutoCal : CubeAutoCal
    {
        public HardwareLUT_CubeAutoCal(DisplayHardwareResponse display, XYZ_CalDataSet cubeData, IOptions options, bool adjustWhiteLuminance, double deltaETarget, DeltaEFormulas formula, double maxDeltaE)
            : base(display, cubeData, options, adjustWhiteLuminance, deltaETarget, formula, maxDeltaE)
        {
        }
    }
}
