using System;
using System.Collections.Generic;
using System.Linq;

namespace Cal.CalIO
{
    /// <summary>
    /// Makes the points of a run from the options and keeps the readings of a context's data: a
    /// grey run steps through the selected grey levels, a gamut run shows white and the primaries
    /// and secondaries at the gamut level, a uniformity run shows its colour at the gamut level on
    /// each cell of the options' grid. Each point gets its target from the gamut targets
    /// (gamma 2.2 for the luminance) and, once white is read, that white as its reference.
    /// </summary>
    public static class CalDataPatterns
    {
        private const double TargetGamma = 2.2;

        private static readonly GamutColor[] GamutColors = { GamutColor.White, GamutColor.Red, GamutColor.Green, GamutColor.Blue, GamutColor.Cyan, GamutColor.Magenta, GamutColor.Yellow };

        /// <summary>
        /// The run's data set, filled with its points when it has none; the uniformity grid's are
        /// made anew when they are not one per cell of the options' grid.
        /// </summary>
        public static CalDataSet GetPoints(CalData data, RunType runType, IOptions options)
        {
            CalDataSet set = CalData.GetDataSets(data, runType);
            if (set is UniformityDataSet && set.Measurements.Count != options.UniformityRows * options.UniformityColumns)
            {
                CalUISync.Instance.DoSendSync_(state => set.ClearData());
            }
            if (set != null && set.Measurements.Count == 0)
            {
                // Added on the UI thread, where views of the collection listen.
                List<MeasureDataPoint> points = MakePoints(set, options).ToList();
                CalUISync.Instance.DoSendSync_(state => points.ForEach(set.AddMeasurement));
            }
            return set;
        }

        /// <summary>
        /// Stores a reading; when it is the run's white, every point takes it as reference.
        /// </summary>
        public static void SetReading(CalDataSet set, int position, double[] xyz)
        {
            MeasureDataPoint point = set.Measurements[position];
            point.SetMeasurement(xyz[0], xyz[1], xyz[2]);
            MeasureDataPoint white = set.Measurements.Where(p => p.IsSet && IsGrey(p)).OrderByDescending(p => p.StimulusPercent).FirstOrDefault();
            MeasureDataPoint black = set.Measurements.Where(p => p.IsSet && p.StimulusPercent == 0).FirstOrDefault();
            if (white != null && white.Y > 0)
            {
                foreach (MeasureDataPoint each in set.Measurements)
                {
                    each.SetReference(white.Y, black == null ? 0 : black.Y);
                }
            }
        }

        /// <summary>
        /// X, Y, Z of a measured point in cd/m²; null when it has no reading.
        /// </summary>
        public static double[] AbsoluteXYZ(MeasureDataPoint point)
        {
            if (point == null || !point.IsSet || point.y <= 0)
            {
                return null;
            }
            double scale = point.Y / point.y;
            return new[] { point.x * scale, point.Y, (1 - point.x - point.y) * scale };
        }

        public static XML_CalData Save(CalData data)
        {
            XML_CalData saved = new XML_CalData();
            foreach (RunType runType in Enum.GetValues(typeof(RunType)).Cast<RunType>().Distinct())
            {
                CalDataSet set = CalData.GetDataSets(data, runType);
                if (set == null || set.RunType != runType)
                {
                    continue;
                }
                for (int position = 0; position < set.Measurements.Count; position++)
                {
                    double[] xyz = AbsoluteXYZ(set.Measurements[position]);
                    if (xyz != null)
                    {
                        saved.Points.Add(new XML_MeasurePoint() { RunType = runType, Position = position, X = xyz[0], Y = xyz[1], Z = xyz[2] });
                    }
                }
            }
            return saved;
        }

        /// <summary>
        /// Empties every data set.
        /// </summary>
        public static void Clear(CalData data)
        {
            foreach (RunType runType in Enum.GetValues(typeof(RunType)))
            {
                CalDataSet set = CalData.GetDataSets(data, runType);
                if (set != null)
                {
                    set.ClearData();
                }
            }
        }

        /// <summary>
        /// Puts a saved context's options (when asked) and readings back.
        /// </summary>
        public static void Restore(CalData data, IOptions options, XML_ContextData saved, bool restoreOptions)
        {
            if (restoreOptions && saved.ContextOptions != null)
            {
                options.RestoreSerializedData(saved.ContextOptions);
            }
            if (saved.ContextData == null)
            {
                return;
            }
            foreach (XML_MeasurePoint point in saved.ContextData.Points)
            {
                CalDataSet set = GetPoints(data, point.RunType, options);
                if (set != null && point.Position < set.Measurements.Count)
                {
                    SetReading(set, point.Position, new[] { point.X, point.Y, point.Z });
                }
            }
        }

        private static bool IsGrey(MeasureDataPoint point)
        {
            return point.Red_StimulusPercent == point.Green_StimulusPercent && point.Green_StimulusPercent == point.Blue_StimulusPercent;
        }

        /// <summary>
        /// The channels a gamut colour is made of.
        /// </summary>
        private static void Channels(GamutColor color, out bool red, out bool green, out bool blue)
        {
            red = color == GamutColor.White || color == GamutColor.Red || color == GamutColor.Magenta || color == GamutColor.Yellow;
            green = color == GamutColor.White || color == GamutColor.Green || color == GamutColor.Cyan || color == GamutColor.Yellow;
            blue = color == GamutColor.White || color == GamutColor.Blue || color == GamutColor.Cyan || color == GamutColor.Magenta;
        }

        private static IEnumerable<MeasureDataPoint> MakePoints(CalDataSet set, IOptions options)
        {
            CalGamut gamut = options.GamutCoordinates ?? CalGamut.GetD65();
            List<MeasureDataPoint> points = new List<MeasureDataPoint>();
            if (set is GamutDataSet)
            {
                double level = options.GamutLevel / 100.0;
                int code = Utility.GetBitFromPercent(options.GamutLevel, options.Is8Bit, options.IsVideoLevels);
                foreach (GamutColor color in GamutColors)
                {
                    bool red, green, blue;
                    Channels(color, out red, out green, out blue);
                    ushort on = (ushort)code;
                    GamutMeasureDataPoint point = new GamutMeasureDataPoint(color, PublicFormulas.EncodeRGB_Index(red ? on : (ushort)0, green ? on : (ushort)0, blue ? on : (ushort)0), points.Count, color.ToString(), red ? level : 0, green ? level : 0, blue ? level : 0);
                    SingleColorTarget target = gamut.GetColorInfo(color);
                    point.TargetGamut = gamut;
                    point.SetTarget(target.x, target.y, target.Yn * Math.Pow(level, TargetGamma));
                    points.Add(point);
                }
                return points;
            }
            UniformityDataSet grid = set as UniformityDataSet;
            if (grid != null)
            {
                grid.TotalRows = options.UniformityRows;
                grid.TotalCols = options.UniformityColumns;
                GamutColor color = (GamutColor)grid.CurrentRunIndex;
                double level = options.GamutLevel / 100.0;
                ushort on = (ushort)Utility.GetBitFromPercent(options.GamutLevel, options.Is8Bit, options.IsVideoLevels);
                bool red, green, blue;
                Channels(color, out red, out green, out blue);
                SingleColorTarget target = gamut.GetColorInfo(color);
                for (int row = 0; row < grid.TotalRows; row++)
                {
                    for (int col = 0; col < grid.TotalCols; col++)
                    {
                        UniformityDataPoint point = new UniformityDataPoint(row, col, PublicFormulas.EncodeRGB_Index(red ? on : (ushort)0, green ? on : (ushort)0, blue ? on : (ushort)0), points.Count, row + ", " + col, red ? level : 0, green ? level : 0, blue ? level : 0);
                        point.TargetGamut = gamut;
                        point.SetTarget(target.x, target.y, target.Yn * Math.Pow(level, TargetGamma));
                        points.Add(point);
                    }
                }
                return points;
            }
            CalLevels levels = options.SelectedGrayscaleLevels;
            if (levels == null)
            {
                return points;
            }
            foreach (int code in levels.PatternMask.GetActiveBitIndexes())
            {
                double percent = Utility.GetPercentRoundedFromBit(code, levels.BitDepth != 10, levels.IsVideo);
                double stimulus = Math.Max(0, Math.Min(1, percent / 100));
                ulong index = PublicFormulas.EncodeRGB_Index((ushort)code, (ushort)code, (ushort)code);
                MeasureDataPoint point = set.RunType == RunType.Grayscale
                    ? new LuminanceMeasurementDataPoint(code, index, points.Count, percent + "%", stimulus)
                    : new MeasureDataPoint(index, points.Count, percent + "%", stimulus, stimulus, stimulus);
                point.TargetGamut = gamut;
                point.SetTarget(gamut.White.x, gamut.White.y, Math.Pow(stimulus, TargetGamma));
                points.Add(point);
            }
            return points;
        }
    }
}
