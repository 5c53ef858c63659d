namespace Cal.CalIO
{
    /// <summary>
    /// The standard illuminants (white points from CIE 15:2004, 2 degree observer).
    /// </summary>
    public static class Illuminants
    {
        public static readonly Illuminant E = new Illuminant("E", 1.0 / 3.0, 1.0 / 3.0);

        public static readonly Illuminant D65 = new Illuminant("D65", 0.31271, 0.32902);
    }
}
