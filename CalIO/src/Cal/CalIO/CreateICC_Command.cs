using System;
using System.IO;
using System.Linq;
using CalAppPlatform;

namespace Cal.CalIO
{
    /// <summary>
    /// Reads the gamut and the grey ramp and writes the display's ICC profile to ProfilePath
    /// (by default the display's output path with ".icc"). The profile is of version 4 for a Version
    /// of 4 or ICC_Versions.V4 (after OptionsUpdater, the options' ICC_Version), else of version 2.
    /// </summary>
    public class CreateICC_Command : IOCommand
    {
        public CreateICC_Command(int version)
        {
            Version = version;
        }

        public int Version { get; private set; }

        public DisplayCommandOptionsUpdater OptionsUpdater { get; set; }

        public string ProfilePath { get; set; }

        public override void Execute(CalContext context)
        {
            // When an options updater is set, the options' ICC version replaces the version given
            // to the constructor on every run.
            if (OptionsUpdater != null)
            {
                OptionsUpdater(context.Options);
                Version = (int)context.Options.UI_Options.ICC_Version;
            }
            // The cancel check comes only after both reads, so a cancellation seen by then writes
            // no profile.
            new MeterCommand(RunType.Gamut, MeterCommandTypes.Read).Execute(context);
            new MeterCommand(RunType.Grayscale, MeterCommandTypes.Read).Execute(context);
            if (IsCancelled)
            {
                return;
            }
            string path = ProfilePath;
            // An explicit ProfilePath wins; the display's output path is used only when the
            // response says it is valid.
            if (path == null && context.DisplayResponse != null && context.DisplayResponse.OutputPathIsValid)
            {
                path = context.DisplayResponse.OutputPath + ".icc";
            }
            if (path == null)
            {
                AppLogger.WriteDebugMessage(UI_IO_DebugDevice.AutoCal, "No output path for the ICC profile.");
                return;
            }
            File.WriteAllBytes(path, Build(context.Data, Version == 4 || Version == (int)ICC_Versions.V4 ? 4 : 2));
        }

        private static byte[] Build(CalData data, int version)
        {
            double[] white = Absolute(data.GamutData.GetSingleMeasure(GamutColor.White));
            double[][] primaries = new[] { GamutColor.Red, GamutColor.Green, GamutColor.Blue }.Select(color => Absolute(data.GamutData.GetSingleMeasure(color))).ToArray();
            // Only set grey points count, sorted by stimulus; the lowest one gives black and the
            // highest one the top of the curve.
            MeasureDataPoint[] greys = data.GrayScaleData.Measurements.Where(point => point.IsSet).OrderBy(point => point.StimulusPercent).ToArray();
            double black = greys.Length > 0 ? greys[0].Y : 0;
            double top = greys.Length > 0 ? greys[greys.Length - 1].Y : 1;
            // With fewer than two grey points the curve is the plain two-point ramp; otherwise it
            // has 256 samples at step/255, so step 51 samples drive 0.2.
            double[] curve = greys.Length < 2
                ? new[] { 0.0, 1.0 }
                : Enumerable.Range(0, 256).Select(step => Interpolate(greys, step / 255.0, black, top)).ToArray();
            return ICC_ProfileWriter.Write("Display profile", white, primaries, curve, version);
        }

        /// <summary>
        /// Interpolates linearly between neighbouring grey points and scales black to 0 and top to
        /// 1. Below the first point it extends the first pair, and above the last point the last
        /// pair.
        /// </summary>
        private static double Interpolate(MeasureDataPoint[] greys, double drive, double black, double top)
        {
            int upper = Array.FindIndex(greys, point => point.StimulusPercent >= drive);
            if (upper <= 0)
            {
                upper = upper < 0 ? greys.Length - 1 : 1;
            }
            MeasureDataPoint low = greys[upper - 1];
            MeasureDataPoint high = greys[upper];
            double span = high.StimulusPercent - low.StimulusPercent;
            // Two points at the same stimulus give the upper Y, with no division. For example, low
            // (0.25, Y 10), high (0.5, Y 30) and drive 0.375 give Y 20, which with black 0 and top
            // 100 is 0.2.
            double y = span <= 0 ? high.Y : low.Y + (high.Y - low.Y) * (drive - low.StimulusPercent) / span;
            return (y - black) / (top - black);
        }

        private static double[] Absolute(MeasureDataPoint point)
        {
            // A null XYZ means the colour was not measured; throwing stops the profile from being
            // built on it.
            double[] xyz = CalDataPatterns.AbsoluteXYZ(point);
            if (xyz == null)
            {
                throw new InvalidOperationException("The gamut has not been read.");
            }
            return xyz;
        }
    }
}
