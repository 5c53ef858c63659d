namespace NCommon
{
    /// <summary>
    /// A colour with components from 0 to 1, held both as RGB and as CMYK; isCMYK tells which
    /// set is meant.
    /// </summary>
    internal struct doubleColor
    {
        public double red;
        public double green;
        public double blue;
        public double alpha;
        public double cyan;
        public double magenta;
        public double yellow;
        public double black;
        public bool isCMYK;
    }
}
