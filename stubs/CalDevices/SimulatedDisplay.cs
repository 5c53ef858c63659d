// Stand-in for a display: a fixed colour model (sRGB primaries, D65-ish white) that its controls change; it takes an ICC profile.
using System;
using System.Linq;
using Cal.CalIO;

namespace CalDevices
{
    /// <summary>
    /// The light a display gives for a drive. Each channel gives gain * drive^gamma of its
    /// primary, plus a black floor; Contrast sets the white luminance (100 cd/m² at 50),
    /// Brightness the black floor. The native white is slightly red and short of blue, so the
    /// gains have something to correct.
    /// </summary>
    public class SimulatedDisplay : IDisplayDevice
    {
        private static readonly double[][] Primaries =
        {
            new[] { 0.4124, 0.2126, 0.0193 },
            new[] { 0.3576, 0.7152, 0.1192 },
            new[] { 0.1805, 0.0722, 0.9505 }
        };

        private static readonly double[] NativeGain = { 1.04, 1.0, 0.95 };

        private readonly RangedDisplayControl[] controls =
        {
            new RangedDisplayControl("Brightness", "Brightness", "Picture", 50, 0, 100, 1),
            new RangedDisplayControl("Contrast", "Contrast", "Picture", 50, 0, 100, 1),
            new RangedDisplayControl(CalDisplay.RedGainKey, "Red gain", "1D", 100, 0, 200, 1),
            new RangedDisplayControl(CalDisplay.GreenGainKey, "Green gain", "1D", 100, 0, 200, 1),
            new RangedDisplayControl(CalDisplay.BlueGainKey, "Blue gain", "1D", 100, 0, 200, 1),
            new RangedDisplayControl("Gamma", "Gamma", "1D", 2.2, 1.8, 2.6, 0.01)
        };

        private double[] shown = { 0, 0, 0 };

        public string Name
        {
            get { return "Simulated display"; }
        }

        public bool IsSimulated
        {
            get { return true; }
        }

        public bool HasICC
        {
            get { return true; }
        }

        public DynamicControl[] GetControls()
        {
            return controls.Select(c => (DynamicControl)new RangedDisplayControl(c.Key, c.DisplayName, c.Group, (double)c.DefaultValue, c.Minimum, c.Maximum, c.Increment) { Value = c.Value, IsDirty = false }).ToArray();
        }

        public void SetControl(string key, double value)
        {
            DynamicControl control = controls.FirstOrDefault(c => c.Key == key);
            if (control != null)
            {
                control.Value = value;
            }
        }

        public void Reset(string group)
        {
            foreach (DynamicControl control in controls.Where(c => group == null || c.Group == group))
            {
                control.Value = (double)control.DefaultValue;
            }
        }

        /// <summary>
        /// What the source sends: each channel from 0 to 1.
        /// </summary>
        public void Show(double red, double green, double blue)
        {
            shown = new[] { Clamp(red), Clamp(green), Clamp(blue) };
        }

        /// <summary>
        /// X, Y, Z in cd/m² of what is shown now.
        /// </summary>
        public double[] Emit()
        {
            double white = 100 * Value("Contrast") / 50;
            double black = 0.05 * Value("Brightness") / 50;
            double gamma = Value("Gamma");
            double[] gains = { Value(CalDisplay.RedGainKey) / 100, Value(CalDisplay.GreenGainKey) / 100, Value(CalDisplay.BlueGainKey) / 100 };
            double[] xyz = new double[3];
            for (int channel = 0; channel < 3; channel++)
            {
                double light = black / white + NativeGain[channel] * gains[channel] * Math.Pow(shown[channel], gamma);
                for (int axis = 0; axis < 3; axis++)
                {
                    xyz[axis] += white * light * Primaries[channel][axis];
                }
            }
            return xyz;
        }

        private double Value(string key)
        {
            return controls.First(c => c.Key == key).Value;
        }

        private static double Clamp(double value)
        {
            return value < 0 ? 0 : (value > 1 ? 1 : value);
        }
    }
}
