namespace NCommon
{
    /// <summary>
    /// A default instance has every field zero, which is not the identity.
    /// </summary>
    internal struct doubleMatrix
    {
        public double xx;
        public double yx;
        public double xy;
        public double yy;
        public double x0;
        public double y0;
    }
}
