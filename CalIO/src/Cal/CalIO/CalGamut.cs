using System;
using System.ComponentModel;

namespace Cal.CalIO
{
    /// <summary>
    /// A colour gamut target: primaries, secondaries and white point as chromaticities with
    /// luminances relative to white, and the target gamma.
    /// </summary>
    public class CalGamut : INotifyPropertyChanged
    {
        public CalGamut(string name, bool editable, bool temporary)
        {
            GamutName = name;
            Editable = editable;
            Temporary = temporary;
            // White alone gets Yn = 1, since every other luminance is relative to white.
            White = new SingleColorTarget { Color = GamutColor.White, Yn = 1 };
            Red = new SingleColorTarget { Color = GamutColor.Red };
            Green = new SingleColorTarget { Color = GamutColor.Green };
            Blue = new SingleColorTarget { Color = GamutColor.Blue };
            Cyan = new SingleColorTarget { Color = GamutColor.Cyan };
            Magenta = new SingleColorTarget { Color = GamutColor.Magenta };
            Yellow = new SingleColorTarget { Color = GamutColor.Yellow };
            // A new gamut starts as a power law with exponent 2.2.
            GammaFormula = GammaFormulas.Power;
            GammaExp = 2.2;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string GamutName { get; set; }

        /// <summary>
        /// The key that a gamut licence names: a gamut is licensed by its name.
        /// </summary>
        public string Key
        {
            get { return GamutName; }
        }

        public bool Editable { get; private set; }

        public bool Temporary { get; private set; }

        public bool GamutCopyInProgress { get; set; }

        public bool CalculateSecondaries { get; set; }

        public bool CalculateYn { get; set; }

        public SingleColorTarget White { get; private set; }

        public SingleColorTarget Red { get; private set; }

        public SingleColorTarget Green { get; private set; }

        public SingleColorTarget Blue { get; private set; }

        public SingleColorTarget Cyan { get; private set; }

        public SingleColorTarget Magenta { get; private set; }

        public SingleColorTarget Yellow { get; private set; }

        /// <summary>
        /// The gamut's colours in the order an editor lists them: white, the primaries, the
        /// secondaries.
        /// </summary>
        public SingleColorTarget[] Colors
        {
            // A new array is built on each call; changing it does not change the gamut.
            get { return new[] { White, Red, Green, Blue, Cyan, Magenta, Yellow }; }
        }

        public GammaFormulas? GammaFormula { get; set; }

        public double GammaExp { get; set; }

        public CustomGammaSpline CustomGammaData { get; set; }

        /// <summary>
        /// Rec. 709 primaries on the D65 white, gamma 2.2.
        /// </summary>
        public static CalGamut GetD65()
        {
            CalGamut gamut = new CalGamut("D65", false, false);
            // These are the Rec. 709 chromaticities. With the calculation below, Red, Green and
            // Blue get Yn of about 0.2126, 0.7152 and 0.0722.
            gamut.Red.SetAll(0.64, 0.33);
            gamut.Green.SetAll(0.30, 0.60);
            gamut.Blue.SetAll(0.15, 0.06);
            gamut.White.SetAll(Illuminants.D65.x, Illuminants.D65.y);
            gamut.CalculateYn = true;
            gamut.CalculateSecondaries = true;
            gamut.ProcessGamutUpdate();
            return gamut;
        }

        public SingleColorTarget GetColorInfo(GamutColor color)
        {
            switch (color)
            {
                case GamutColor.Red: return Red;
                case GamutColor.Green: return Green;
                case GamutColor.Blue: return Blue;
                case GamutColor.Cyan: return Cyan;
                case GamutColor.Magenta: return Magenta;
                case GamutColor.Yellow: return Yellow;
                // Any value not listed, White included, gives White.
                default: return White;
            }
        }

        public void CopyFrom(CalGamut source, bool copyName = false)
        {
            if (copyName)
                GamutName = source.GamutName;
            // Values are copied into the existing targets. The target objects stay the same, so
            // references others hold to Red, White and so on stay valid.
            foreach (GamutColor color in new[] { GamutColor.White, GamutColor.Red, GamutColor.Green, GamutColor.Blue, GamutColor.Cyan, GamutColor.Magenta, GamutColor.Yellow })
                GetColorInfo(color).CopyFrom(source.GetColorInfo(color));
            CalculateSecondaries = source.CalculateSecondaries;
            CalculateYn = source.CalculateYn;
            GammaFormula = source.GammaFormula;
            GammaExp = source.GammaExp;
            CustomGammaData = source.CustomGammaData;
            // A null property name tells listeners that all properties changed.
            OnPropertyChanged(null);
        }

        /// <summary>
        /// Derives what is asked from the chromaticities: the primaries' luminances (the Y row of
        /// the RGB to XYZ matrix on this white) and the secondaries as sums of two primaries.
        /// </summary>
        public void ProcessGamutUpdate()
        {
            // The matrix is built before anything is assigned. If it throws, no target has
            // changed.
            double[,] m = GetRGBToXYZ();
            if (CalculateYn)
            {
                Red.Yn = m[1, 0];
                Green.Yn = m[1, 1];
                Blue.Yn = m[1, 2];
            }
            if (CalculateSecondaries)
            {
                // Cyan is green + blue (columns 1 and 2), Magenta is red + blue, and Yellow is red
                // + green.
                SetSum(Cyan, m, 1, 2);
                SetSum(Magenta, m, 0, 2);
                SetSum(Yellow, m, 0, 1);
            }
            OnPropertyChanged(null);
        }

        private static void SetSum(SingleColorTarget target, double[,] m, int first, int second)
        {
            // The sums are XYZ of two primaries at full drive. For Rec. 709 on D65, yellow's Y is
            // 0.2126 + 0.7152 = 0.9278.
            double X = m[0, first] + m[0, second];
            double Y = m[1, first] + m[1, second];
            double Z = m[2, first] + m[2, second];
            double x, y, z;
            // The chromaticity of the summed colour; the summed Y is kept as its luminance
            // relative to white.
            Formulas.xyz(X, Y, Z, out x, out y, out z);
            target.SetAll(x, y, Y);
        }

        /// <summary>
        /// The matrix from linear R, G, B (white = 1, 1, 1) to X, Y, Z (white Y = 1).
        /// </summary>
        internal double[,] GetRGBToXYZ()
        {
            double[,] primaries = new double[3, 3];
            SingleColorTarget[] colors = { Red, Green, Blue };
            for (int i = 0; i < 3; i++)
            {
                // Column i is primary i's XYZ at Y = 1: X = x / y, Z = (1 - x - y) / y. A y of 0
                // divides by zero.
                primaries[0, i] = colors[i].x / colors[i].y;
                primaries[1, i] = 1;
                primaries[2, i] = (1 - colors[i].x - colors[i].y) / colors[i].y;
            }
            double Xw, Zw;
            // The white point's X and Z at Y = 1.
            Formulas.xyYToXYZ(White.x, White.y, 1, out Xw, out Zw);
            double[,] inverse = Invert(primaries);
            double[] scale = new double[3];
            for (int i = 0; i < 3; i++)
                scale[i] = inverse[i, 0] * Xw + inverse[i, 1] + inverse[i, 2] * Zw;
            double[,] result = new double[3, 3];
            for (int row = 0; row < 3; row++)
            {
                for (int column = 0; column < 3; column++)
                    result[row, column] = primaries[row, column] * scale[column];
            }
            return result;
        }

        /// <summary>
        /// Linear R, G, B of X, Y, Z (white Y = 1) in this gamut.
        /// </summary>
        internal void XYZToLinearRGB(double X, double Y, double Z, out double red, out double green, out double blue)
        {
            // The matrix is rebuilt and inverted on every call, so it always reflects the current
            // primaries and white.
            double[,] inverse = Invert(GetRGBToXYZ());
            red = inverse[0, 0] * X + inverse[0, 1] * Y + inverse[0, 2] * Z;
            green = inverse[1, 0] * X + inverse[1, 1] * Y + inverse[1, 2] * Z;
            blue = inverse[2, 0] * X + inverse[2, 1] * Y + inverse[2, 2] * Z;
        }

        private static double[,] Invert(double[,] m)
        {
            // Determinant by expansion along the first row.
            double det = m[0, 0] * (m[1, 1] * m[2, 2] - m[1, 2] * m[2, 1])
                - m[0, 1] * (m[1, 0] * m[2, 2] - m[1, 2] * m[2, 0])
                + m[0, 2] * (m[1, 0] * m[2, 1] - m[1, 1] * m[2, 0]);
            // Only an exact zero or a NaN determinant is rejected.
            if (det == 0 || double.IsNaN(det))
                throw new InvalidOperationException("The gamut's primaries do not span a colour space.");
            double[,] r = new double[3, 3];
            // Each entry is the matching cofactor of the adjugate divided by the determinant.
            r[0, 0] = (m[1, 1] * m[2, 2] - m[1, 2] * m[2, 1]) / det;
            r[0, 1] = (m[0, 2] * m[2, 1] - m[0, 1] * m[2, 2]) / det;
            r[0, 2] = (m[0, 1] * m[1, 2] - m[0, 2] * m[1, 1]) / det;
            r[1, 0] = (m[1, 2] * m[2, 0] - m[1, 0] * m[2, 2]) / det;
            r[1, 1] = (m[0, 0] * m[2, 2] - m[0, 2] * m[2, 0]) / det;
            r[1, 2] = (m[0, 2] * m[1, 0] - m[0, 0] * m[1, 2]) / det;
            r[2, 0] = (m[1, 0] * m[2, 1] - m[1, 1] * m[2, 0]) / det;
            r[2, 1] = (m[0, 1] * m[2, 0] - m[0, 0] * m[2, 1]) / det;
            r[2, 2] = (m[0, 0] * m[1, 1] - m[0, 1] * m[1, 0]) / det;
            return r;
        }

        public override string ToString()
        {
            return GamutName;
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
