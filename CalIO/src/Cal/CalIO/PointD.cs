namespace Cal.CalIO
{
    /// <summary>
    /// A point with double coordinates, such as a chromaticity.
    /// </summary>
    public struct PointD
    {
        public PointD(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }

        public double Y { get; set; }
    }
}
