using System;

namespace Cal.CalIO
{
    /// <summary>
    /// The CIE 1931 2 degree observer as the multi-lobe Gaussian fit of Wyman, Sloan and Shirley
    /// (2013), which follows the tabulated functions to about one percent, from 380 to 780 nm. Its
    /// chromaticities trace the spectral locus only from 410 to 644 nm, the range it reports:
    /// beyond, the lobes' tails no longer keep the tables' ratios and the locus would turn back.
    /// </summary>
    internal sealed class AnalyticObserver : IColorMatchingFunction
    {
        public static readonly AnalyticObserver CIE1931 = new AnalyticObserver();

        public double Min_nm { get { return 410; } }

        public double Max_nm { get { return 644; } }

        public void GetValues(double nm, out double xBar, out double yBar, out double zBar)
        {
            if (nm < 380 || nm > 780)
            {
                xBar = yBar = zBar = 0;
                return;
            }
            xBar = 1.056 * Lobe(nm, 599.8, 37.9, 31.0) + 0.362 * Lobe(nm, 442.0, 16.0, 26.7) - 0.065 * Lobe(nm, 501.1, 20.4, 26.2);
            yBar = 0.821 * Lobe(nm, 568.8, 46.9, 40.5) + 0.286 * Lobe(nm, 530.9, 16.3, 31.1);
            zBar = 1.217 * Lobe(nm, 437.0, 11.8, 36.0) + 0.681 * Lobe(nm, 459.0, 26.0, 13.8);
        }

        private static double Lobe(double nm, double mean, double sigmaBelow, double sigmaAbove)
        {
            double t = (nm - mean) / (nm < mean ? sigmaBelow : sigmaAbove);
            return Math.Exp(-0.5 * t * t);
        }
    }
}
