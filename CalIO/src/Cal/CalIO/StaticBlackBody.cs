using System;
using System.Collections.Generic;
using System.Drawing;

namespace Cal.CalIO
{
    /// <summary>
    /// The Planckian (black body) locus from 1,667 K to 25,000 K in the CIE 1931 xy and the CIE 1976
    /// u'v' diagrams, by the cubic approximation of Kim et al. (2002).
    /// </summary>
    public static class StaticBlackBody
    {
        private static List<PointF> _BlackBodyData_xy;
        private static List<PointF> _BlackBodyData_uv;

        public static List<PointF> BlackBodyData_xy
        {
            get
            {
                if (_BlackBodyData_xy == null)
                    Build();
                return _BlackBodyData_xy;
            }
        }

        public static List<PointF> BlackBodyData_uv
        {
            get
            {
                if (_BlackBodyData_uv == null)
                    Build();
                return _BlackBodyData_uv;
            }
        }

        private static void Build()
        {
            List<PointF> xy = new List<PointF>();
            List<PointF> uv = new List<PointF>();
            // Steps of 100 K below 10,000 K and 500 K above. Kelvin runs 1667, 1767, ... 9967,
            // 10067, then 10567, ... 24567.
            for (double kelvin = 1667; kelvin <= 25000; kelvin += kelvin < 10000 ? 100 : 500)
            {
                double x, y, u, v;
                Chromaticity(kelvin, out x, out y);
                Formulas.xyTouv(x, y, out u, out v);
                // Stored as float for drawing; the sums are done in double.
                xy.Add(new PointF((float)x, (float)y));
                uv.Add(new PointF((float)u, (float)v));
            }
            // Both lists are built together, so either getter fills both. Two threads may both
            // build, and each assigns complete lists.
            _BlackBodyData_uv = uv;
            _BlackBodyData_xy = xy;
        }

        private static void Chromaticity(double kelvin, out double x, out double y)
        {
            // Temperature in thousands of kelvin, e.g. 6500 K gives t of about 0.1538.
            double t = 1000.0 / kelvin;
            // x uses one cubic up to 4000 K and another above.
            if (kelvin <= 4000)
                x = -0.2661239 * t * t * t - 0.2343589 * t * t + 0.8776956 * t + 0.179910;
            else
                x = -3.0258469 * t * t * t + 2.1070379 * t * t + 0.2226347 * t + 0.240390;

            // y is a cubic in x, with pieces split at 2222 K and 4000 K.
            if (kelvin <= 2222)
                y = -1.1063814 * x * x * x - 1.34811020 * x * x + 2.18555832 * x - 0.20219683;
            else if (kelvin <= 4000)
                y = -0.9549476 * x * x * x - 1.37418593 * x * x + 2.09137015 * x - 0.16748867;
            else
                y = 3.0817580 * x * x * x - 5.87338670 * x * x + 3.75112997 * x - 0.37001483;
        }
    }
}
