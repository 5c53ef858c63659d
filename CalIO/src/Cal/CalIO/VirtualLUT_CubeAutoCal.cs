namespace Cal.CalIO
{
    /// <summary>
    /// 3D LUT calibration into a LUT the application holds, kept when persisted.
    /// </summary>
    public class VirtualLUT_CubeAutoCal : CubeAutoCal
    {
        public VirtualLUT_CubeAutoCal(DisplayHardwareResponse display, XYZ_CalDataSet cubeData, IOptions options, bool adjustWhiteLuminance, double deltaETarget, DeltaEFormulas formula, double maxDeltaE, bool persist)
            : base(display, cubeData, options, adjustWhiteLuminance, deltaETarget, formula, maxDeltaE)
        {
            Persist = persist;
        }

        public bool Persist { get; private set; }
    }
}
