using System;
using System.Linq;
using Cal.CalIO;
using Xunit;

namespace ClientApps.Tests.CalIO
{
    public class ColorScienceTests
    {
        // The D65 white the default target gamut uses.
        private const double Xw = 0.31271 / 0.32902, Zw = (1 - 0.31271 - 0.32902) / 0.32902;

        /// <summary>
        /// Inverse CIE Lab relative to the white above with Y = 1. Here 216/24389 ≈ 0.008856 and
        /// 24389/27 ≈ 903.3. For example, L = 50 gives fy = 66/116 ≈ 0.569 and Y ≈ 0.184.
        /// </summary>
        private static double[] LabToXYZ(double L, double a, double b)
        {
            Func<double, double> f = t => t * t * t > 216.0 / 24389.0 ? t * t * t : (116 * t - 16) / (24389.0 / 27.0);
            double fy = (L + 16) / 116;
            return new[] { Xw * f(fy + a / 500), f(fy), Zw * f(fy - b / 200) };
        }

        /// <summary>
        /// The measured XYZ values are scaled by 100 to match the reference of 100. The target is
        /// passed as chromaticity x, y and luminance Y.
        /// </summary>
        private static MeasureDataPoint Point(double stimulus, double[] measured, double[] target)
        {
            var point = new MeasureDataPoint(0, 0, "p", stimulus, stimulus, stimulus);
            point.SetReference(100, 0);
            point.SetMeasurement(100 * measured[0], 100 * measured[1], 100 * measured[2]);
            double sum = target[0] + target[1] + target[2];
            point.SetTarget(target[0] / sum, target[1] / sum, target[1]);
            return point;
        }

        [Theory]
        // Sharma, Wu and Dalal (2005) CIEDE2000 test pairs 1 and 17; dE76 and dE94 (graphic arts,
        // the target as reference) of the same pairs.
        [InlineData(50, 2.6772, -79.7751, 50, 0, -82.7485, 2.0425, 4.0011, 1.3653)]
        [InlineData(50, 2.5, 0, 73, 25, -18, 27.1492, 36.8680, 26.1397)]
        public void ColourDifferencesMatchTheReferencePairs(double L1, double a1, double b1, double L2, double a2, double b2, double dE2000, double dE76, double dE94)
        {
            var point = Point(0.5, LabToXYZ(L1, a1, b1), LabToXYZ(L2, a2, b2));
            Assert.Equal(dE2000, point.dE2000, 3);
            Assert.Equal(dE76, point.dE76_Lab, 3);
            Assert.Equal(dE94, point.dE94, 3);
            // dE94 must equal the root sum of squares of its lightness, chroma and hue terms.
            Assert.Equal(point.dE94, Math.Sqrt(point.dE94_L * point.dE94_L + point.dE94_C * point.dE94_C + point.dE94_H * point.dE94_H), 6);
        }

        [Fact]
        public void TheSrgbRedPrimaryGivesItsChromaticitiesLabAndLinearRgb()
        {
            // XYZ of the sRGB red primary. With sum 0.6443, x = 0.4124 / 0.6443 ≈ 0.640, and u' =
            // 4X / (X + 15Y + 3Z) ≈ 1.6496 / 3.6593 ≈ 0.4508.
            var point = Point(1, new[] { 0.4124, 0.2126, 0.0193 }, new[] { 0.4124, 0.2126, 0.0193 });
            Assert.Equal(0.640, point.x, 3);
            Assert.Equal(0.330, point.y, 3);
            Assert.Equal(0.4508, point.u, 3);
            Assert.Equal(0.5229, point.v, 3);
            Assert.Equal(53.24, point.L, 1);
            Assert.Equal(80.09, point.a, 1);
            Assert.Equal(67.20, point.b, 1);
            Assert.Equal(1, point.Linear_Red, 2);
            Assert.Equal(0, point.Linear_Green, 2);
            // Identical measurement and target give zero difference.
            Assert.Equal(0, point.dE2000, 6);
        }

        [Theory]
        [InlineData("D65", 6504)]
        [InlineData("A", 2856)]
        [InlineData("D50", 5003)]
        public void CorrelatedColourTemperatureOfStandardWhites(string name, double kelvin)
        {
            var white = WhitePoints.GetWhitePoints(false).Single(w => w.Name == name);
            var point = new MeasureDataPoint(0, 0, name, 1, 1, 1);
            // XYZ of the white from its chromaticity at Y = 1: X = x / y and Z = (1 - x - y) / y.
            point.SetMeasurement(white.x / white.y, 1, (1 - white.x - white.y) / white.y);
            // CCT is allowed within ±3 K of the nominal value.
            Assert.InRange(point.CCT, kelvin - 3, kelvin + 3);
        }

        [Fact]
        public void GammaAndLuminanceCompensationFollowTheirDefinitions()
        {
            var gray = LabToXYZ(50, 0, 0);
            // 0.5^2.2 ≈ 0.2176, the luminance a gamma of 2.2 gives at 50% stimulus.
            double half = Math.Pow(0.5, 2.2);
            // Measurement and target share the gray chromaticity and differ only in Y (0.2176
            // against 0.3). Only the luminance-compensated differences are therefore zero.
            var point = Point(0.5, new[] { gray[0] * half / gray[1], half, gray[2] * half / gray[1] }, new[] { gray[0] * 0.3 / gray[1], 0.3, gray[2] * 0.3 / gray[1] });
            Assert.Equal(2.2, point.GammaPoint, 6);
            // The target gamma is log 0.3 / log 0.5 ≈ 1.737.
            Assert.Equal(Math.Log(0.3) / Math.Log(0.5), point.Target_GammaPoint, 6);
            Assert.True(point.dE2000 > 5);
            Assert.Equal(0, point.dE2000_LuminanceCompensated, 6);
            Assert.Equal(0, point.dE94_C_LuminanceCompensated, 6);
            // Negative because the measurement is darker than the target.
            Assert.True(point.Signed_dE94_L < 0);
        }

        [Fact]
        public void TheBlackBodyLocusAndGamutTrianglesAgreeWithTheWhitePoints()
        {
            // The table starts at 1667 K in 100 K steps, so index 48 is 6467 K.
            var locus = StaticBlackBody.BlackBodyData_xy[(6467 - 1667) / 100];
            var point = new MeasureDataPoint(0, 0, "6467 K", 1, 1, 1);
            point.SetMeasurement(locus.X / locus.Y, 1, (1 - locus.X - locus.Y) / locus.Y);
            Assert.InRange(point.CCT, 6457, 6477);

            var d65 = new PointD(Illuminants.D65.x, Illuminants.D65.y);
            var rec709 = new GamutTriangle(CalGamut.GetD65());
            Assert.True(rec709.VerifyContainsWhite(d65));
            // This triangle does not enclose D65.
            Assert.False(new GamutTriangle(new PointD(0.64, 0.33), new PointD(0.30, 0.60), new PointD(0.40, 0.40)).VerifyContainsWhite(d65));
            // The common triangle keeps the Rec. 709 red and green, whose x values are 0.64 and
            // 0.30.
            var common = GamutCondenser.CommonTriangle(rec709, new GamutTriangle(new PointD(0.68, 0.32), new PointD(0.265, 0.69), new PointD(0.15, 0.06)));
            Assert.Equal(0.64, common.Red.X, 6);
            Assert.Equal(0.30, common.Green.X, 6);
        }

        [Fact]
        public void StimulusPercentMapsToCodeValuesOfTheRange()
        {
            Assert.Equal(126, Utility.GetBitFromPercent(50, true, true));
            Assert.Equal(1023, Utility.GetBitFromPercent(100, false, false));
            Assert.Equal(64, Utility.GetBitFromPercent(0, false, true));
            // Code 126 maps back to 50.2, not 50: the percentage is recomputed from the code value
            // and rounded.
            Assert.Equal(50.2, Utility.GetPercentRoundedFromBit(126, true, true));
        }
    }
}
