namespace Cal.CalIO
{
    /// <summary>
    /// A named target white point (CIE 1931 2 degree chromaticity).
    /// </summary>
    public class WhitePoints
    {
        public WhitePoints(string name, double x, double y)
        {
            Name = name;
            this.x = x;
            this.y = y;
        }

        public string Name { get; private set; }

        public double x { get; private set; }

        public double y { get; private set; }

        /// <summary>
        /// The standard white points (CIE 15:2004), with the DCI projector white and, when asked,
        /// the equal-energy white E.
        /// </summary>
        public static WhitePoints[] GetWhitePoints(bool includeEqualEnergy)
        {
            WhitePoints[] standard =
            {
                new WhitePoints("D50", 0.34567, 0.35850),
                new WhitePoints("D55", 0.33242, 0.34743),
                new WhitePoints("D65", Illuminants.D65.x, Illuminants.D65.y),
                new WhitePoints("D75", 0.29902, 0.31485),
                new WhitePoints("A", 0.44757, 0.40745),
                new WhitePoints("C", 0.31006, 0.31616),
                new WhitePoints("DCI", 0.314, 0.351)
            };
            if (!includeEqualEnergy)
                return standard;
            WhitePoints[] all = new WhitePoints[standard.Length + 1];
            standard.CopyTo(all, 0);
            all[standard.Length] = new WhitePoints("E", Illuminants.E.x, Illuminants.E.y);
            return all;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
