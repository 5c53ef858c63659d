namespace NCommon
{
    /// <summary>
    /// A plain coordinate pair. The default instance is 0,0.
    /// </summary>
    internal struct doublePoint
    {
        public double x;
        public double y;

        public doublePoint(double pX, double pY)
        {
            x = pX;
            y = pY;
        }
    }
}
