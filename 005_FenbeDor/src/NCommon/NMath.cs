using System;

namespace NCommon
{
    class NMath
    {
        // evaluates sine
        public static double sin(double v)
        {
            return Math.Sin(v);
        }

        // evaluates cosine
        public static double cos(double v)
        {
            return Math.Cos(v);
        }

        // evaluates tangent
        public static double tan(double v)
        {
            return Math.Tan(v);
        }

        // calculates the square root
        public static double sqrt(double v)
        {
            return Math.Sqrt(v);
        }

        // evaluates the atan2
        public static double atan2(double p1, double p2)
        {
            return Math.Atan2(p1, p2);
        }

        // evaluates power
        public static double pow(double p1, double p2)
        {
            return Math.Pow(p1, p2);
        }

        // evaluates floor
        public static double floor(double v)
        {
            return Math.Floor(v);
        }

        // evaluates ceil
        public static double ceil(double v)
        {
            return Math.Ceiling(v);
        }

        // evaluates absolute value for double
        public static double fabs(double v)
        {
            return Math.Abs(v);
        }

        // evaluates maximum of two arguments
        public static double fmax(double x, double y)
        {
            // Any comparison with NaN is false, so this returns y whenever either argument is NaN.
            return (x > y) ? x : y;
        }

        // evaluates minimum of two arguments
        public static double fmin(double x, double y)
        {
            // Any comparison with NaN is false, so this returns y whenever either argument is NaN.
            return (x < y) ? x : y;
        }

        // evaluates round floating point numbers
        public static double roundf(double v)
        {
            // Math.Round rounds halves to even: 2.5 gives 2 and 3.5 gives 4.
            return Math.Round(v);
        }

        // evaluates log2
        public static double log2(double v)
        {
            // Uses a ratio of base-10 logs. log2(8) is 0.903.../0.301... = 3, possibly off in the
            // last bits. Zero gives negative infinity and negative input gives NaN.
            return Math.Log10(v) / Math.Log10(2);
        }
    }
}
