using System.Linq;
using System.Threading;

namespace Cal.CalIO
{
    /// <summary>
    /// Reads a run with the meter: for each point the source shows its pattern, the meter reads,
    /// and the reading goes to the point. Read takes every point of the run (or the given ones),
    /// ReadOneMeasure and Reading the one at the position (the run's cursor when none is given),
    /// ReadContinuous repeats that until cancelled.
    /// </summary>
    public class MeterCommand : IOCommand
    {
        /// <summary>
        /// -1 means no position was given, so the one-point reads use the run's cursor.
        /// </summary>
        private readonly int position = -1;
        /// <summary>
        /// Null means every point of the run; otherwise only points whose PatternIndex is listed.
        /// </summary>
        private readonly int[] patternIndexes;

        public MeterCommand(RunType runType, MeterCommandTypes readCommand)
        {
            RunType = runType;
            ReadCommand = readCommand;
        }

        public MeterCommand(RunType runType, MeterCommandTypes readCommand, int position)
            : this(runType, readCommand)
        {
            this.position = position;
        }

        /// <summary>
        /// Reads the points with the given pattern indexes.
        /// </summary>
        public MeterCommand(RunType runType, int[] patternIndexes)
            : this(runType, MeterCommandTypes.Read)
        {
            this.patternIndexes = patternIndexes;
        }

        public RunType RunType { get; private set; }

        public MeterCommandTypes ReadCommand { get; private set; }

        public override void Execute(CalContext context)
        {
            CalMeter meter = context.MeterResponse == null ? null : context.MeterResponse.Meter;
            if (meter == null)
            {
                return;
            }
            // These two commands only dark-calibrate the meter and never touch the run's points.
            if (ReadCommand == MeterCommandTypes.IndividualFunction || ReadCommand == MeterCommandTypes.MeterCalibrate)
            {
                meter.DoDarkCalibration(false, true);
                return;
            }
            CalDataSet set = CalDataPatterns.GetPoints(context.Data, RunType, context.Options);
            // No data set, or one with no points: nothing is shown or read.
            if (set == null || set.Measurements.Count == 0)
            {
                return;
            }
            int count = set.Measurements.Count;
            int[] positions;
            switch (ReadCommand)
            {
                case MeterCommandTypes.Read:
                case MeterCommandTypes.GrayscalePoints:
                case MeterCommandTypes.measureGrayscale:
                    // The filter keeps run order, and an index that matches no point adds nothing.
                    positions = patternIndexes == null
                        ? Enumerable.Range(0, count).ToArray()
                        : Enumerable.Range(0, count).Where(p => patternIndexes.Contains(set.Measurements[p].PatternIndex)).ToArray();
                    break;
                default:
                    int at = position >= 0 ? position : set.PatternCursor;
                    // A position past the last point gives no positions, so the loop reads
                    // nothing.
                    positions = at < count ? new[] { at } : new int[0];
                    break;
            }
            IOManager.Instance.OnRunTypeChanged(RunType);
            do
            {
                foreach (int at in positions)
                {
                    // Cancellation is checked before each point, so a point already shown is
                    // always read and stored.
                    if (IsCancelled)
                    {
                        return;
                    }
                    MeasureDataPoint point = set.Measurements[at];
                    // The cursor follows the point being read, so it rests on the last point read.
                    set.PatternCursor = at;
                    if (context.SourceResponse != null)
                    {
                        context.SourceResponse.ShowStimulus(point.Red_StimulusPercent, point.Green_StimulusPercent, point.Blue_StimulusPercent);
                    }
                    // Shown counting from 1, e.g. at = 2 of 21 points gives "(3/21)".
                    IOManager.Instance.OnStatusUpdate(point.Label + " (" + (at + 1) + "/" + count + ")");
                    CalDataPatterns.SetReading(set, at, meter.Read());
                }
                if (ReadCommand == MeterCommandTypes.ReadContinuous)
                {
                    // A short pause between passes of a continuous read.
                    Thread.Sleep(10);
                }
            }
            while (ReadCommand == MeterCommandTypes.ReadContinuous && !IsCancelled && positions.Length > 0);
        }
    }
}
