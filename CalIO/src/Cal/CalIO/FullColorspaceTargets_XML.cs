namespace Cal.CalIO
{
    /// <summary>
    /// The saved (.ctfx) form of a colour space target.
    /// </summary>
    public class FullColorspaceTargets_XML
    {
        public string GamutName;
        public double White_x;
        public double White_y;
        public double Red_x;
        public double Red_y;
        public double Green_x;
        public double Green_y;
        public double Blue_x;
        public double Blue_y;
        public GammaFormulas? GammaFormula;
        public double GammaExp;
        public double MinY;
        public double MaxY;
    }
}
