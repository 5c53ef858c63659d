namespace Cal.CalIO
{
    /// <summary>
    /// A complete colour space target: the gamut (with its gamma) and the luminance range (cd/m^2).
    /// A new target is Rec. 709 on D65.
    /// </summary>
    public class FullColorspaceTargets
    {
        public FullColorspaceTargets()
        {
            Gamut = new CalGamut("D65", true, false);
            Gamut.CopyFrom(CalGamut.GetD65(), true);
        }

        public CalGamut Gamut { get; set; }

        public double MinY { get; set; }

        public double MaxY { get; set; }
    }
}
