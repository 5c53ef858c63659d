namespace Cal.CalIO
{
    /// <summary>
    /// The triangle of a gamut's primaries in the CIE 1931 xy diagram.
    /// </summary>
    public class GamutTriangle
    {
        public GamutTriangle(CalGamut gamut)
            : this(gamut.Red, gamut.Green, gamut.Blue)
        {
        }

        public GamutTriangle(SingleColorTarget red, SingleColorTarget green, SingleColorTarget blue)
            : this(new PointD(red.x, red.y), new PointD(green.x, green.y), new PointD(blue.x, blue.y))
        {
        }

        public GamutTriangle(PointD red, PointD green, PointD blue)
        {
            Red = red;
            Green = green;
            Blue = blue;
        }

        public PointD Red { get; private set; }

        public PointD Green { get; private set; }

        public PointD Blue { get; private set; }

        /// <summary>
        /// True when the white point lies inside the triangle or on its edge.
        /// </summary>
        public bool VerifyContainsWhite(PointD white)
        {
            return Contains(white);
        }

        /// <summary>
        /// A point is inside when no two edges put it on opposite sides, whatever the winding. A
        /// zero result, on an edge or a corner, counts as inside.
        /// </summary>
        internal bool Contains(PointD point)
        {
            double first = Side(Red, Green, point);
            double second = Side(Green, Blue, point);
            double third = Side(Blue, Red, point);
            bool anyNegative = first < 0 || second < 0 || third < 0;
            bool anyPositive = first > 0 || second > 0 || third > 0;
            return !(anyNegative && anyPositive);
        }

        private static double Side(PointD from, PointD to, PointD point)
        {
            // Cross product of the edge and the vector to the point: positive left of from-to,
            // negative right of it, zero on the line.
            return (to.X - from.X) * (point.Y - from.Y) - (to.Y - from.Y) * (point.X - from.X);
        }
    }
}
