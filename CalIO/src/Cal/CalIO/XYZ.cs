namespace Cal.CalIO
{
    /// <summary>
    /// CIE 1931 tristimulus values.
    /// </summary>
    public class XYZ
    {
        /// <summary>
        /// Values are set only here, since the setters are private.
        /// </summary>
        public XYZ(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; private set; }

        public double Y { get; private set; }

        public double Z { get; private set; }
    }
}
