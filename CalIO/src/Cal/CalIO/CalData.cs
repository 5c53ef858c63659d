using System;
using System.Collections.Generic;
using System.Linq;

namespace Cal.CalIO
{
    /// <summary>
    /// The measured data of a context: for each run, its patterns (made from the options) and
    /// the readings taken on them.
    /// </summary>
    public class CalData
    {
        private readonly IOptions options;
        private readonly Dictionary<RunType, PatternReading[]> runs = new Dictionary<RunType, PatternReading[]>();

        public CalData(IOptions options)
        {
            this.options = options;
        }

        public event EventHandler DataChanged;

        /// <summary>
        /// The run's patterns with what was read on them. A grayscale run steps through the
        /// selected grey levels; a gamut run shows white and the primaries and secondaries at the
        /// gamut level. The patterns follow the options until the first reading.
        /// </summary>
        public PatternReading[] GetReadings(RunType runType)
        {
            lock (runs)
            {
                PatternReading[] readings;
                if (!runs.TryGetValue(runType, out readings) || !readings.Any(reading => reading.IsSet))
                {
                    readings = MakePatterns(runType);
                    runs[runType] = readings;
                }
                return readings;
            }
        }

        public void SetReading(RunType runType, int index, double[] xyz)
        {
            PatternReading reading = GetReadings(runType)[index];
            reading.X = xyz[0];
            reading.Y = xyz[1];
            reading.Z = xyz[2];
            reading.IsSet = true;
            OnDataChanged();
        }

        public void ClearData()
        {
            lock (runs)
            {
                runs.Clear();
            }
            OnDataChanged();
        }

        public XML_CalData GetSerializedData()
        {
            lock (runs)
            {
                return new XML_CalData() { Readings = runs.Values.SelectMany(readings => readings).Where(reading => reading.IsSet).ToList() };
            }
        }

        public void RestoreSerializedData(XML_CalData data)
        {
            foreach (PatternReading saved in data.Readings)
            {
                PatternReading[] readings = GetReadings(saved.RunType);
                if (saved.Index >= 0 && saved.Index < readings.Length)
                {
                    readings[saved.Index] = saved;
                }
            }
            OnDataChanged();
        }

        private PatternReading[] MakePatterns(RunType runType)
        {
            List<double[]> drives = new List<double[]>();
            switch (runType)
            {
                case RunType.Grayscale:
                    CalLevels levels = options.SelectedGrayscaleLevels;
                    double top = levels.PatternMask.Length - 1;
                    foreach (int level in levels.PatternMask.GetActiveBitIndexes())
                    {
                        drives.Add(new[] { level / top, level / top, level / top });
                    }
                    break;
                case RunType.Gamut:
                    double g = options.GamutLevel / 100.0;
                    drives.Add(new[] { g, g, g });
                    drives.Add(new[] { g, 0, 0 });
                    drives.Add(new[] { 0, g, 0 });
                    drives.Add(new[] { 0, 0, g });
                    drives.Add(new[] { 0, g, g });
                    drives.Add(new[] { g, 0, g });
                    drives.Add(new[] { g, g, 0 });
                    break;
            }
            return drives.Select((drive, index) => new PatternReading() { RunType = runType, Index = index, Red = drive[0], Green = drive[1], Blue = drive[2] }).ToArray();
        }

        private void OnDataChanged()
        {
            EventHandler handler = DataChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
