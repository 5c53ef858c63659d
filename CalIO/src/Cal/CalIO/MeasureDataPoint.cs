using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;

namespace Cal.CalIO
{
    /// <summary>
    /// One measured pattern: its stimulus, the measured X, Y, Z (cd/m^2) and its target, with every
    /// value the charts and data fields show computed from them. Luminances are normalised to the
    /// reference white; Lab and Luv use the target gamut's white; linear R, G, B use its primaries.
    /// "LuminanceCompensated" values compare against the target scaled to the measured luminance,
    /// so only the colour error remains.
    /// </summary>
    public class MeasureDataPoint : INotifyPropertyChanged, IMeasureDataPointInfo
    {
        /// <summary>
        /// Lookups are by exact, case-sensitive name, so u and U are different properties. A
        /// renamed property makes its field null.
        /// </summary>
        public static readonly PropertyInfo x_Prop = Property("x");
        public static readonly PropertyInfo y_Prop = Property("y");
        public static readonly PropertyInfo u_Prop = Property("u");
        public static readonly PropertyInfo v_Prop = Property("v");
        public static readonly PropertyInfo L_Prop = Property("L");
        public static readonly PropertyInfo a_Prop = Property("a");
        public static readonly PropertyInfo b_Prop = Property("b");
        public static readonly PropertyInfo U_Prop = Property("U");
        public static readonly PropertyInfo V_Prop = Property("V");
        public static readonly PropertyInfo Xn_Prop = Property("Xn");
        public static readonly PropertyInfo Yn_Prop = Property("Yn");
        public static readonly PropertyInfo Zn_Prop = Property("Zn");
        public static readonly PropertyInfo Linear_Red_Prop = Property("Linear_Red");
        public static readonly PropertyInfo Linear_Green_Prop = Property("Linear_Green");
        public static readonly PropertyInfo Linear_Blue_Prop = Property("Linear_Blue");
        public static readonly PropertyInfo Red_StimulusPercent_Prop = Property("Red_StimulusPercent");
        public static readonly PropertyInfo Green_StimulusPercent_Prop = Property("Green_StimulusPercent");
        public static readonly PropertyInfo Blue_StimulusPercent_Prop = Property("Blue_StimulusPercent");
        public static readonly PropertyInfo Measured_Red_Stimulus_Prop = Property("Measured_Red_Stimulus");
        public static readonly PropertyInfo Measured_Green_Stimulus_Prop = Property("Measured_Green_Stimulus");
        public static readonly PropertyInfo Measured_Blue_Stimulus_Prop = Property("Measured_Blue_Stimulus");
        public static readonly PropertyInfo Target_x_Prop = Property("Target_x");
        public static readonly PropertyInfo Target_y_Prop = Property("Target_y");
        public static readonly PropertyInfo Target_u_Prop = Property("Target_u");
        public static readonly PropertyInfo Target_v_Prop = Property("Target_v");
        public static readonly PropertyInfo Target_L_Prop = Property("Target_L");
        public static readonly PropertyInfo Target_a_Prop = Property("Target_a");
        public static readonly PropertyInfo Target_b_Prop = Property("Target_b");
        public static readonly PropertyInfo Target_U_Prop = Property("Target_U");
        public static readonly PropertyInfo Target_V_Prop = Property("Target_V");
        public static readonly PropertyInfo Target_Xn_Prop = Property("Target_Xn");
        public static readonly PropertyInfo Target_Yn_Prop = Property("Target_Yn");
        public static readonly PropertyInfo Target_Zn_Prop = Property("Target_Zn");
        public static readonly PropertyInfo Target_Linear_Red_Prop = Property("Target_Linear_Red");
        public static readonly PropertyInfo Target_Linear_Green_Prop = Property("Target_Linear_Green");
        public static readonly PropertyInfo Target_Linear_Blue_Prop = Property("Target_Linear_Blue");

        /// <summary>
        /// Filled on first use without a lock. Concurrent first calls may each build it, with the
        /// same result.
        /// </summary>
        private static PropertyInfo[] _ColorspaceProperties;

        private double measuredX, measuredY, measuredZ;
        private double targetx, targety, targetYn;
        /// <summary>
        /// Until SetReference is called, white is 100 cd/m² and black is 0.
        /// </summary>
        private double referenceWhiteY = 100, referenceBlackY;
        /// <summary>
        /// The setter falls back to D65 on null, so targetGamut is never null.
        /// </summary>
        private CalGamut targetGamut = CalGamut.GetD65();

        public MeasureDataPoint(ulong index, int patternIndex, string label, double redStimulus, double greenStimulus, double blueStimulus)
        {
            Index = index;
            PatternIndex = patternIndex;
            Label = label;
            Red_StimulusPercent = redStimulus;
            Green_StimulusPercent = greenStimulus;
            Blue_StimulusPercent = blueStimulus;
            // The largest channel, so a colour is placed at its strongest drive and a grey at its
            // own level.
            StimulusPercent = Math.Max(redStimulus, Math.Max(greenStimulus, blueStimulus));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler MeasurementUpdated;

        /// <summary>
        /// The double-valued colour space properties, for tables and exports.
        /// </summary>
        public static PropertyInfo[] ColorspaceProperties
        {
            get
            {
                if (_ColorspaceProperties == null)
                    _ColorspaceProperties = typeof(MeasureDataPoint).GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.PropertyType == typeof(double)).ToArray();
                return _ColorspaceProperties;
            }
        }

        public ulong Index { get; private set; }

        public int PatternIndex { get; private set; }

        public string Label { get; set; }

        public bool IsSet { get; private set; }

        /// <summary>
        /// The stimulus as a fraction of full drive (the largest channel for a colour).
        /// </summary>
        public double StimulusPercent { get; private set; }

        /// <summary>
        /// The stimulus in percent, the x axis of the grayscale charts.
        /// </summary>
        public double UnitStimulusPercent
        {
            // StimulusPercent is a fraction, so 0.5 becomes 50.
            get { return StimulusPercent * 100; }
        }

        public double Red_StimulusPercent { get; private set; }

        public double Green_StimulusPercent { get; private set; }

        public double Blue_StimulusPercent { get; private set; }

        public Color PC_Color
        {
            get { return Color.FromArgb(ToByte(Red_StimulusPercent), ToByte(Green_StimulusPercent), ToByte(Blue_StimulusPercent)); }
        }

        public byte PC_Red
        {
            get { return (byte)ToByte(Red_StimulusPercent); }
        }

        public byte PC_Green
        {
            get { return (byte)ToByte(Green_StimulusPercent); }
        }

        public byte PC_Blue
        {
            get { return (byte)ToByte(Blue_StimulusPercent); }
        }

        /// <summary>
        /// Whether red, green and blue are driven alike.
        /// </summary>
        public bool IsGray
        {
            // Exact comparison; channels that differ slightly are not grey.
            get { return Red_StimulusPercent == Green_StimulusPercent && Green_StimulusPercent == Blue_StimulusPercent; }
        }

        public SpectrumReadData SpectralData { get; private set; }

        public CalGamut TargetGamut
        {
            get { return targetGamut; }
            // Changed reports every property as changed.
            set { targetGamut = value ?? CalGamut.GetD65(); Changed(); }
        }

        public void SetMeasurement(double X, double Y, double Z)
        {
            measuredX = X;
            measuredY = Y;
            measuredZ = Z;
            // Never cleared once a measurement is set.
            IsSet = true;
            // PropertyChanged is raised before MeasurementUpdated.
            Changed();
            EventHandler handler = MeasurementUpdated;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        public void SetMeasurement(SpectrumReadData spectrum)
        {
            SpectralData = spectrum;
            double X, Y, Z;
            // Uses the observer stored with the spectrum.
            ColorMatching.CalculateXYZ(spectrum.Observer, spectrum, out X, out Y, out Z);
            SetMeasurement(X, Y, Z);
        }

        /// <summary>
        /// Sets the luminances (cd/m^2) of the reference white and black the point is normalised to.
        /// </summary>
        public void SetReference(double whiteY, double blackY)
        {
            referenceWhiteY = whiteY;
            referenceBlackY = blackY;
            Changed();
        }

        /// <summary>
        /// Sets the target chromaticity and the target luminance relative to the reference white.
        /// </summary>
        public void SetTarget(double x, double y, double yn)
        {
            targetx = x;
            targety = y;
            targetYn = yn;
            Changed();
        }

        #region Measured

        /// <summary>
        /// Y, Y_Absolute and Unit_Y all return the measured value in cd/m².
        /// </summary>
        public double Y { get { return measuredY; } }

        public double Y_Absolute { get { return measuredY; } }

        public double Unit_Y { get { return measuredY; } }

        /// <summary>
        /// Normalised to the reference white, e.g. 50 cd/m² on a 100 cd/m² white gives 0.5. A zero
        /// reference white gives infinite or NaN values.
        /// </summary>
        public double Xn { get { return measuredX / referenceWhiteY; } }

        public double Yn { get { return measuredY / referenceWhiteY; } }

        public double Zn { get { return measuredZ / referenceWhiteY; } }

        public double Gamut_Yn { get { return Yn; } }

        public XnYnZn XnYnZn { get { return new XnYnZn(Xn, Yn, Zn); } }

        /// <summary>
        /// Recomputed on every access; nothing is cached.
        /// </summary>
        public double x { get { double x, y, z; Formulas.xyz(measuredX, measuredY, measuredZ, out x, out y, out z); return x; } }

        public double y { get { double x, y, z; Formulas.xyz(measuredX, measuredY, measuredZ, out x, out y, out z); return y; } }

        public double u { get { double u, v; Formulas.uv(measuredX, measuredY, measuredZ, out u, out v); return u; } }

        public double v { get { double u, v; Formulas.uv(measuredX, measuredY, measuredZ, out u, out v); return v; } }

        public double CCT { get { return Formulas.CCT(x, y); } }

        /// <summary>
        /// The gamut white is taken with Y = 1, matching the normalisation of Xn, Yn and Zn.
        /// </summary>
        public double L { get { return Lab(Xn, Yn, Zn)[0]; } }

        public double a { get { return Lab(Xn, Yn, Zn)[1]; } }

        public double b { get { return Lab(Xn, Yn, Zn)[2]; } }

        /// <summary>
        /// Index 0 of the Luv result, L*, is not used here.
        /// </summary>
        public double U { get { return Luv(Xn, Yn, Zn)[1]; } }

        public double V { get { return Luv(Xn, Yn, Zn)[2]; } }

        /// <summary>
        /// Converted through the target gamut's primaries; changing TargetGamut changes these
        /// values.
        /// </summary>
        public double Linear_Red { get { return LinearRGB(Xn, Yn, Zn)[0]; } }

        public double Linear_Green { get { return LinearRGB(Xn, Yn, Zn)[1]; } }

        public double Linear_Blue { get { return LinearRGB(Xn, Yn, Zn)[2]; } }

        /// <summary>
        /// RGB balance: each linear channel against the point's own luminance, 100 when neutral.
        /// </summary>
        public double Percent_Red { get { return Balance(Linear_Red, Yn); } }

        public double Percent_Green { get { return Balance(Linear_Green, Yn); } }

        public double Percent_Blue { get { return Balance(Linear_Blue, Yn); } }

        /// <summary>
        /// RGB balance against the target luminance, so luminance errors show as well.
        /// </summary>
        public double RedAbsolute { get { return Balance(Linear_Red, Target_Yn); } }

        public double GreenAbsolute { get { return Balance(Linear_Green, Target_Yn); } }

        public double BlueAbsolute { get { return Balance(Linear_Blue, Target_Yn); } }

        /// <summary>
        /// The stimulus that gives the measured linear channel on the target gamma.
        /// </summary>
        public double Measured_Red_Stimulus { get { return StimulusOf(Linear_Red); } }

        public double Measured_Green_Stimulus { get { return StimulusOf(Linear_Green); } }

        public double Measured_Blue_Stimulus { get { return StimulusOf(Linear_Blue); } }

        /// <summary>
        /// Point gamma log(Yn) / log(stimulus); 0 where it is undefined (black, white).
        /// </summary>
        public double GammaPoint { get { return Gamma(Yn, StimulusPercent); } }

        /// <summary>
        /// A channel that is not driven uses the overall stimulus instead.
        /// </summary>
        public double GammaPointRed { get { return Gamma(Linear_Red, ChannelStimulus(Red_StimulusPercent)); } }

        public double GammaPointGreen { get { return Gamma(Linear_Green, ChannelStimulus(Green_StimulusPercent)); } }

        public double GammaPointBlue { get { return Gamma(Linear_Blue, ChannelStimulus(Blue_StimulusPercent)); } }

        /// <summary>
        /// Point gamma with the reference black taken out of the luminance.
        /// </summary>
        public double GammaAbsolute { get { return Gamma(WithoutBlack(Yn), StimulusPercent); } }

        public double GammaPointAbsoluteRed { get { return Gamma(WithoutBlack(Linear_Red), ChannelStimulus(Red_StimulusPercent)); } }

        public double GammaPointAbsoluteGreen { get { return Gamma(WithoutBlack(Linear_Green), ChannelStimulus(Green_StimulusPercent)); } }

        public double GammaPointAbsoluteBlue { get { return Gamma(WithoutBlack(Linear_Blue), ChannelStimulus(Blue_StimulusPercent)); } }

        #endregion

        #region Target

        public double Target_x { get { return targetx; } }

        public double Target_y { get { return targety; } }

        public double Target_Yn { get { return targetYn; } }

        public double Target_Gamut_Yn { get { return targetYn; } }

        /// <summary>
        /// Target luminance in cd/m², scaled by the reference white.
        /// </summary>
        public double Target_Unit_Y { get { return targetYn * referenceWhiteY; } }

        public double Target_Xn { get { double X, Z; Formulas.xyYToXYZ(targetx, targety, targetYn, out X, out Z); return X; } }

        public double Target_Zn { get { double X, Z; Formulas.xyYToXYZ(targetx, targety, targetYn, out X, out Z); return Z; } }

        public double Target_u { get { double u, v; Formulas.xyTouv(targetx, targety, out u, out v); return u; } }

        public double Target_v { get { double u, v; Formulas.xyTouv(targetx, targety, out u, out v); return v; } }

        public double Target_L { get { return Lab(Target_Xn, Target_Yn, Target_Zn)[0]; } }

        public double Target_a { get { return Lab(Target_Xn, Target_Yn, Target_Zn)[1]; } }

        public double Target_b { get { return Lab(Target_Xn, Target_Yn, Target_Zn)[2]; } }

        public double Target_U { get { return Luv(Target_Xn, Target_Yn, Target_Zn)[1]; } }

        public double Target_V { get { return Luv(Target_Xn, Target_Yn, Target_Zn)[2]; } }

        public double Target_Linear_Red { get { return LinearRGB(Target_Xn, Target_Yn, Target_Zn)[0]; } }

        public double Target_Linear_Green { get { return LinearRGB(Target_Xn, Target_Yn, Target_Zn)[1]; } }

        public double Target_Linear_Blue { get { return LinearRGB(Target_Xn, Target_Yn, Target_Zn)[2]; } }

        public double Target_GammaPoint { get { return Gamma(targetYn, StimulusPercent); } }

        public double Target_GammaAbsolute { get { return Gamma(WithoutBlack(targetYn), StimulusPercent); } }

        #endregion

        #region Colour differences

        public double dE76_Lab { get { return DeltaE(false, Formulas.DeltaE76); } }

        /// <summary>
        /// The target is scaled to the measured Yn, so only the colour error remains.
        /// </summary>
        public double dE76_Lab_LuminanceCompensated { get { return DeltaE(true, Formulas.DeltaE76); } }

        public double dE76_LUV { get { return DeltaELuv(false); } }

        public double dE76_LUV_LuminanceCompensated { get { return DeltaELuv(true); } }

        public double dE2000 { get { return DeltaE(false, Formulas.DeltaE2000); } }

        public double dE2000_LuminanceCompensated { get { return DeltaE(true, Formulas.DeltaE2000); } }

        /// <summary>
        /// Every dE94 property recomputes the full result. Index 0 is the total; 1 to 3 are the
        /// signed L, C and H terms.
        /// </summary>
        public double dE94 { get { return DeltaE94(false)[0]; } }

        public double dE94_LuminanceCompensated { get { return DeltaE94(true)[0]; } }

        public double Signed_dE94_L { get { return DeltaE94(false)[1]; } }

        public double Signed_dE94_L_LuminanceCompensated { get { return DeltaE94(true)[1]; } }

        public double Signed_dE94_C { get { return DeltaE94(false)[2]; } }

        public double Signed_dE94_C_LuminanceCompensated { get { return DeltaE94(true)[2]; } }

        public double Signed_dE94_H { get { return DeltaE94(false)[3]; } }

        public double Signed_dE94_H_LuminanceCompensated { get { return DeltaE94(true)[3]; } }

        public double dE94_L { get { return Math.Abs(Signed_dE94_L); } }

        public double dE94_L_LuminanceCompensated { get { return Math.Abs(Signed_dE94_L_LuminanceCompensated); } }

        public double dE94_C { get { return Math.Abs(Signed_dE94_C); } }

        public double dE94_C_LuminanceCompensated { get { return Math.Abs(Signed_dE94_C_LuminanceCompensated); } }

        public double dE94_H { get { return Math.Abs(Signed_dE94_H); } }

        public double dE94_H_LuminanceCompensated { get { return Math.Abs(Signed_dE94_H_LuminanceCompensated); } }

        /// <summary>
        /// The chromaticity distance in the CIE 1976 u'v' diagram.
        /// </summary>
        public double dEuv
        {
            get
            {
                double du = u - Target_u, dv = v - Target_v;
                return Math.Sqrt(du * du + dv * dv);
            }
        }

        /// <summary>
        /// The largest of dE 1976, 1994 and 2000.
        /// </summary>
        public double dEMax { get { return Math.Max(dE76_Lab, Math.Max(dE94, dE2000)); } }

        /// <summary>
        /// Measured minus target luminance in JND indexes of the DICOM grayscale display function.
        /// </summary>
        public double Signed_dE_JND { get { return Formulas.JndIndex(measuredY) - Formulas.JndIndex(Target_Unit_Y); } }

        public double dE_JND { get { return Math.Abs(Signed_dE_JND); } }

        #endregion

        private static PropertyInfo Property(string name)
        {
            return typeof(MeasureDataPoint).GetProperty(name);
        }

        private static int ToByte(double fraction)
        {
            // Clamped to 0..1, then scaled to 0..255. 0.5 gives 128, because Math.Round rounds
            // halves to even.
            return (int)Math.Round(Math.Max(0, Math.Min(1, fraction)) * 255);
        }

        private void WhiteXYZ(out double Xw, out double Zw)
        {
            // The target gamut's white chromaticity with Y = 1.
            Formulas.xyYToXYZ(targetGamut.White.x, targetGamut.White.y, 1, out Xw, out Zw);
        }

        private double[] Lab(double X, double Y, double Z)
        {
            double Xw, Zw, L, a, b;
            WhiteXYZ(out Xw, out Zw);
            Formulas.Lab(X, Y, Z, Xw, 1, Zw, out L, out a, out b);
            return new[] { L, a, b };
        }

        private double[] Luv(double X, double Y, double Z)
        {
            double Xw, Zw, L, u, v;
            WhiteXYZ(out Xw, out Zw);
            Formulas.LuvStar(X, Y, Z, Xw, 1, Zw, out L, out u, out v);
            return new[] { L, u, v };
        }

        private double[] LinearRGB(double X, double Y, double Z)
        {
            double red, green, blue;
            targetGamut.XYZToLinearRGB(X, Y, Z, out red, out green, out blue);
            return new[] { red, green, blue };
        }

        /// <summary>
        /// The target's normalised X, Y, Z, scaled to the measured luminance when compensated.
        /// </summary>
        private double[] TargetXYZ(bool luminanceCompensated)
        {
            // E.g. Yn 0.45 against targetYn 0.5 gives a scale of 0.9. A zero target luminance
            // leaves the target unscaled.
            double scale = luminanceCompensated && targetYn != 0 ? Yn / targetYn : 1;
            return new[] { Target_Xn * scale, targetYn * scale, Target_Zn * scale };
        }

        private double DeltaE(bool luminanceCompensated, Func<double, double, double, double, double, double, double> formula)
        {
            double[] target = TargetXYZ(luminanceCompensated);
            double[] measured = Lab(Xn, Yn, Zn);
            double[] reference = Lab(target[0], target[1], target[2]);
            return formula(measured[0], measured[1], measured[2], reference[0], reference[1], reference[2]);
        }

        private double DeltaELuv(bool luminanceCompensated)
        {
            double[] target = TargetXYZ(luminanceCompensated);
            double[] measured = Luv(Xn, Yn, Zn);
            double[] reference = Luv(target[0], target[1], target[2]);
            return Formulas.DeltaE76(measured[0], measured[1], measured[2], reference[0], reference[1], reference[2]);
        }

        private double[] DeltaE94(bool luminanceCompensated)
        {
            double[] target = TargetXYZ(luminanceCompensated);
            double[] measured = Lab(Xn, Yn, Zn);
            double[] reference = Lab(target[0], target[1], target[2]);
            double termL, termC, termH;
            double total = Formulas.DeltaE94(measured[0], measured[1], measured[2], reference[0], reference[1], reference[2], out termL, out termC, out termH);
            return new[] { total, termL, termC, termH };
        }

        private static double Balance(double channel, double luminance)
        {
            return luminance == 0 ? 0 : 100 * channel / luminance;
        }

        private double ChannelStimulus(double channelStimulus)
        {
            return channelStimulus > 0 ? channelStimulus : StimulusPercent;
        }

        private double WithoutBlack(double relative)
        {
            double black = referenceBlackY / referenceWhiteY;
            // A black at or above the white gives 0.
            return black >= 1 ? 0 : (relative - black) / (1 - black);
        }

        private static double Gamma(double relative, double stimulus)
        {
            // Stimulus 1 would divide by log(1) = 0, and black or non-positive values have no
            // logarithm, so all of these give 0.
            if (relative <= 0 || stimulus <= 0 || stimulus >= 1)
                return 0;
            return Math.Log(relative) / Math.Log(stimulus);
        }

        private double StimulusOf(double linear)
        {
            // Falls back to the gamut's exponent where the target point gamma is undefined.
            double gamma = Target_GammaPoint > 0 ? Target_GammaPoint : targetGamut.GammaExp;
            return linear <= 0 || gamma <= 0 ? 0 : Math.Pow(linear, 1 / gamma);
        }

        protected void Changed()
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            // An empty property name reports every property as changed.
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(string.Empty));
        }
    }
}
