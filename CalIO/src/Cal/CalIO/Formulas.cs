using System;

namespace Cal.CalIO
{
    /// <summary>
    /// Colour science: CIE chromaticities, CIELAB and CIELUV, colour differences, correlated
    /// colour temperature and the DICOM grayscale standard display function.
    /// </summary>
    public static class Formulas
    {
        private const double Epsilon = 216.0 / 24389.0;
        private const double Kappa = 24389.0 / 27.0;

        /// <summary>
        /// Candelas per square metre in one foot-lambert.
        /// </summary>
        private const double NitsPerFootLambert = 3.4262591;

        /// <summary>
        /// A luminance in cd/m² as foot-lamberts.
        /// </summary>
        public static double ftL(double nits)
        {
            return nits / NitsPerFootLambert;
        }

        /// <summary>
        /// A luminance in foot-lamberts as cd/m².
        /// </summary>
        public static double Nits(double footLamberts)
        {
            return footLamberts * NitsPerFootLambert;
        }

        public static IColorMatchingFunction GetColorMatchingFunction(ColorMatchingFunction function)
        {
            return AnalyticObserver.CIE1931;
        }

        /// <summary>
        /// Chromaticity coordinates x = X / (X + Y + Z), y and z.
        /// </summary>
        public static void xyz(double X, double Y, double Z, out double x, out double y, out double z)
        {
            double sum = X + Y + Z;
            if (sum == 0)
            {
                x = y = z = 0;
                return;
            }
            x = X / sum;
            y = Y / sum;
            z = Z / sum;
        }

        /// <summary>
        /// Lightness L* of Y (on a white of 1) and the CIE 1976 UCS chromaticity u', v'.
        /// </summary>
        public static void Luv(double X, double Y, double Z, out double L, out double u, out double v)
        {
            L = Lightness(Y);
            uv(X, Y, Z, out u, out v);
        }

        internal static void uv(double X, double Y, double Z, out double u, out double v)
        {
            double denominator = X + 15 * Y + 3 * Z;
            if (denominator == 0)
            {
                u = v = 0;
                return;
            }
            u = 4 * X / denominator;
            v = 9 * Y / denominator;
        }

        internal static void xyTouv(double x, double y, out double u, out double v)
        {
            double denominator = -2 * x + 12 * y + 3;
            u = 4 * x / denominator;
            v = 9 * y / denominator;
        }

        /// <summary>
        /// X, Y, Z of a chromaticity at luminance Y.
        /// </summary>
        internal static void xyYToXYZ(double x, double y, double Y, out double X, out double Z)
        {
            if (y == 0)
            {
                X = Z = 0;
                return;
            }
            X = x * Y / y;
            Z = (1 - x - y) * Y / y;
        }

        internal static double Lightness(double relativeY)
        {
            return relativeY > Epsilon ? 116 * Math.Pow(relativeY, 1.0 / 3.0) - 16 : Kappa * relativeY;
        }

        private static double LabF(double t)
        {
            return t > Epsilon ? Math.Pow(t, 1.0 / 3.0) : (Kappa * t + 16) / 116;
        }

        /// <summary>
        /// CIELAB of X, Y, Z against the white Xw, Yw, Zw.
        /// </summary>
        internal static void Lab(double X, double Y, double Z, double Xw, double Yw, double Zw, out double L, out double a, out double b)
        {
            double fx = LabF(X / Xw);
            double fy = LabF(Y / Yw);
            double fz = LabF(Z / Zw);
            L = 116 * fy - 16;
            a = 500 * (fx - fy);
            b = 200 * (fy - fz);
        }

        /// <summary>
        /// CIELUV L*, u*, v* of X, Y, Z against the white Xw, Yw, Zw.
        /// </summary>
        internal static void LuvStar(double X, double Y, double Z, double Xw, double Yw, double Zw, out double L, out double uStar, out double vStar)
        {
            double u, v, uw, vw;
            uv(X, Y, Z, out u, out v);
            uv(Xw, Yw, Zw, out uw, out vw);
            L = Lightness(Y / Yw);
            uStar = 13 * L * (u - uw);
            vStar = 13 * L * (v - vw);
        }

        /// <summary>
        /// Correlated colour temperature by McCamy's formula (about 2 K off near the Planckian
        /// locus from 2,000 K to 12,500 K).
        /// </summary>
        internal static double CCT(double x, double y)
        {
            if (x == 0 && y == 0)
                return 0;
            double n = (x - 0.3320) / (0.1858 - y);
            return 449 * n * n * n + 3525 * n * n + 6823.3 * n + 5520.33;
        }

        internal static double DeltaE76(double L1, double a1, double b1, double L2, double a2, double b2)
        {
            double dL = L1 - L2, da = a1 - a2, db = b1 - b2;
            return Math.Sqrt(dL * dL + da * da + db * db);
        }

        /// <summary>
        /// CIE94 (graphic arts: kL = kC = kH = 1, K1 = 0.045, K2 = 0.015) of a sample against a
        /// reference, with its signed lightness, chroma and hue terms (each already divided by its
        /// weight); the hue term takes the sign of the hue angle difference.
        /// </summary>
        internal static double DeltaE94(double L, double a, double b, double refL, double refA, double refB, out double termL, out double termC, out double termH)
        {
            double C = Math.Sqrt(a * a + b * b);
            double refC = Math.Sqrt(refA * refA + refB * refB);
            double dL = L - refL;
            double dC = C - refC;
            double da = a - refA, db = b - refB;
            double dH2 = Math.Max(0, da * da + db * db - dC * dC);
            double hueSign = Math.Sign(refA * b - refB * a);
            termL = dL;
            termC = dC / (1 + 0.045 * refC);
            termH = (hueSign < 0 ? -1 : 1) * Math.Sqrt(dH2) / (1 + 0.015 * refC);
            return Math.Sqrt(termL * termL + termC * termC + termH * termH);
        }

        /// <summary>
        /// CIEDE2000 with kL = kC = kH = 1 (Sharma, Wu and Dalal, 2005).
        /// </summary>
        internal static double DeltaE2000(double L1, double a1, double b1, double L2, double a2, double b2)
        {
            double C1 = Math.Sqrt(a1 * a1 + b1 * b1);
            double C2 = Math.Sqrt(a2 * a2 + b2 * b2);
            double meanC = (C1 + C2) / 2;
            double meanC7 = Math.Pow(meanC, 7);
            double G = 0.5 * (1 - Math.Sqrt(meanC7 / (meanC7 + Math.Pow(25, 7))));
            double ap1 = (1 + G) * a1, ap2 = (1 + G) * a2;
            double Cp1 = Math.Sqrt(ap1 * ap1 + b1 * b1), Cp2 = Math.Sqrt(ap2 * ap2 + b2 * b2);
            double hp1 = HueDegrees(ap1, b1), hp2 = HueDegrees(ap2, b2);

            double dLp = L2 - L1;
            double dCp = Cp2 - Cp1;
            double dhp = 0;
            if (Cp1 * Cp2 != 0)
            {
                dhp = hp2 - hp1;
                if (dhp > 180)
                    dhp -= 360;
                else if (dhp < -180)
                    dhp += 360;
            }
            double dHp = 2 * Math.Sqrt(Cp1 * Cp2) * Math.Sin(Radians(dhp / 2));

            double meanLp = (L1 + L2) / 2;
            double meanCp = (Cp1 + Cp2) / 2;
            double meanhp = hp1 + hp2;
            if (Cp1 * Cp2 != 0)
            {
                if (Math.Abs(hp1 - hp2) <= 180)
                    meanhp = (hp1 + hp2) / 2;
                else if (hp1 + hp2 < 360)
                    meanhp = (hp1 + hp2 + 360) / 2;
                else
                    meanhp = (hp1 + hp2 - 360) / 2;
            }

            double T = 1 - 0.17 * Math.Cos(Radians(meanhp - 30)) + 0.24 * Math.Cos(Radians(2 * meanhp))
                + 0.32 * Math.Cos(Radians(3 * meanhp + 6)) - 0.20 * Math.Cos(Radians(4 * meanhp - 63));
            double dTheta = 30 * Math.Exp(-Math.Pow((meanhp - 275) / 25, 2));
            double meanCp7 = Math.Pow(meanCp, 7);
            double RC = 2 * Math.Sqrt(meanCp7 / (meanCp7 + Math.Pow(25, 7)));
            double L50 = (meanLp - 50) * (meanLp - 50);
            double SL = 1 + 0.015 * L50 / Math.Sqrt(20 + L50);
            double SC = 1 + 0.045 * meanCp;
            double SH = 1 + 0.015 * meanCp * T;
            double RT = -Math.Sin(Radians(2 * dTheta)) * RC;

            double tL = dLp / SL, tC = dCp / SC, tH = dHp / SH;
            return Math.Sqrt(tL * tL + tC * tC + tH * tH + RT * tC * tH);
        }

        private static double HueDegrees(double a, double b)
        {
            if (a == 0 && b == 0)
                return 0;
            double h = Math.Atan2(b, a) * 180 / Math.PI;
            return h < 0 ? h + 360 : h;
        }

        private static double Radians(double degrees)
        {
            return degrees * Math.PI / 180;
        }

        /// <summary>
        /// The JND index of a luminance (cd/m^2) by the DICOM PS3.14 grayscale standard display
        /// function (valid from 0.05 to 4000 cd/m^2).
        /// </summary>
        internal static double JndIndex(double luminance)
        {
            if (luminance <= 0)
                return 0;
            double l = Math.Log10(luminance);
            double[] k = { 71.498068, 94.593053, 41.912053, 9.8247004, 0.28175407, -1.1878455, -0.18014349, 0.14710899, -0.017046845 };
            double result = 0, power = 1;
            foreach (double coefficient in k)
            {
                result += coefficient * power;
                power *= l;
            }
            return result;
        }
    }
}
