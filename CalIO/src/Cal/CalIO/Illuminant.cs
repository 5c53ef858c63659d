namespace Cal.CalIO
{
    /// <summary>
    /// A standard illuminant: its name and white point (CIE 1931 2 degree chromaticity).
    /// </summary>
    public class Illuminant
    {
        public Illuminant(string name, double x, double y)
        {
            Name = name;
            this.x = x;
            this.y = y;
        }

        public string Name { get; private set; }

        public double x { get; private set; }

        public double y { get; private set; }

        /// <summary>
        /// Relative spectral power; the equal-energy illuminant E is 1 at every wavelength, which
        /// is what emissive (display) measurements use.
        /// </summary>
        public virtual double RelativePower(double nm)
        {
            return 1.0;
        }
    }
}
