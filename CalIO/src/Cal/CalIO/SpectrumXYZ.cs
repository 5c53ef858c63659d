namespace Cal.CalIO
{
    /// <summary>
    /// The observer's colour matching values at one wavelength.
    /// </summary>
    public class SpectrumXYZ
    {
        public SpectrumXYZ(double nm, double x, double y, double z)
        {
            this.nm = nm;
            X = x;
            Y = y;
            Z = z;
        }

        public double nm { get; private set; }

        public double X { get; private set; }

        public double Y { get; private set; }

        public double Z { get; private set; }
    }
}
