using System;

namespace Cal.CalIO
{
    /// <summary>
    /// Finds a gamut that several displays can all reach.
    /// </summary>
    public static class GamutCondenser
    {
        /// <summary>
        /// For each primary, the vertex of one triangle that lies inside the other; when neither
        /// does, the less saturated of the two (the one nearer the triangle's centre).
        /// </summary>
        public static GamutTriangle CommonTriangle(GamutTriangle first, GamutTriangle second)
        {
            PointD centre = new PointD((first.Red.X + first.Green.X + first.Blue.X) / 3, (first.Red.Y + first.Green.Y + first.Blue.Y) / 3);
            return new GamutTriangle(
                Pick(first, second, first.Red, second.Red, centre),
                Pick(first, second, first.Green, second.Green, centre),
                Pick(first, second, first.Blue, second.Blue, centre));
        }

        private static PointD Pick(GamutTriangle first, GamutTriangle second, PointD fromFirst, PointD fromSecond, PointD centre)
        {
            if (second.Contains(fromFirst))
                return fromFirst;
            if (first.Contains(fromSecond))
                return fromSecond;
            return Distance(fromFirst, centre) <= Distance(fromSecond, centre) ? fromFirst : fromSecond;
        }

        private static double Distance(PointD a, PointD b)
        {
            double dx = a.X - b.X, dy = a.Y - b.Y;
            return Math.Sqrt(dx * dx + dy * dy);
        }
    }
}
