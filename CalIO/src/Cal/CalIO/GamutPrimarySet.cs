namespace Cal.CalIO
{
    /// <summary>
    /// A named set of standard primaries (CIE 1931 chromaticities).
    /// </summary>
    public class GamutPrimarySet
    {
        public GamutPrimarySet(string name, PointD red, PointD green, PointD blue)
        {
            Name = name;
            Red = red;
            Green = green;
            Blue = blue;
        }

        public string Name { get; private set; }

        public PointD Red { get; private set; }

        public PointD Green { get; private set; }

        public PointD Blue { get; private set; }

        /// <summary>
        /// A new array on each call. Rec. 709 and EBU differ only in green x; Adobe RGB shares red
        /// and blue with Rec. 709.
        /// </summary>
        public static GamutPrimarySet[] GetAllGamutPrimaries()
        {
            return new[]
            {
                new GamutPrimarySet("Rec. 709", new PointD(0.640, 0.330), new PointD(0.300, 0.600), new PointD(0.150, 0.060)),
                new GamutPrimarySet("EBU", new PointD(0.640, 0.330), new PointD(0.290, 0.600), new PointD(0.150, 0.060)),
                new GamutPrimarySet("SMPTE-C", new PointD(0.630, 0.340), new PointD(0.310, 0.595), new PointD(0.155, 0.070)),
                new GamutPrimarySet("DCI-P3", new PointD(0.680, 0.320), new PointD(0.265, 0.690), new PointD(0.150, 0.060)),
                new GamutPrimarySet("Rec. 2020", new PointD(0.708, 0.292), new PointD(0.170, 0.797), new PointD(0.131, 0.046)),
                new GamutPrimarySet("Adobe RGB", new PointD(0.640, 0.330), new PointD(0.210, 0.710), new PointD(0.150, 0.060))
            };
        }

        /// <summary>
        /// Lists show the set by its name.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
