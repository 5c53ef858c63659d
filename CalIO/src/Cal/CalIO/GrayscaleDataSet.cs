namespace Cal.CalIO
{
    /// <summary>
    /// The measurements of a grayscale ramp.
    /// </summary>
    public class GrayscaleDataSet : XYZ_CalDataSet
    {
        public GrayscaleDataSet()
            : base(RunType.Grayscale, new LuminanceRampCollection())
        {
        }
    }
}
