using System;
using System.Linq;
using System.Threading;

namespace Cal.CalIO
{
    /// <summary>
    /// Reads a run with the meter: for each pattern the source shows it, the meter reads, and the
    /// reading goes to the context's data. Read takes every pattern of the run, ReadOneMeasure
    /// and Reading the one at the position, ReadContinuous repeats that until cancelled.
    /// </summary>
    public class MeterCommand : IOCommand
    {
        private readonly int position = -1;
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
        /// Reads the given patterns of the run.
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
            PatternReading[] patterns = context.Data.GetReadings(RunType);
            int[] indexes;
            switch (ReadCommand)
            {
                case MeterCommandTypes.Read:
                case MeterCommandTypes.GrayscalePoints:
                case MeterCommandTypes.measureGrayscale:
                    indexes = patternIndexes ?? Enumerable.Range(0, patterns.Length).ToArray();
                    break;
                case MeterCommandTypes.IndividualFunction:
                case MeterCommandTypes.MeterCalibrate:
                    meter.DoDarkCalibration(false, true);
                    return;
                default:
                    indexes = position >= 0 && position < patterns.Length ? new[] { position } : new int[0];
                    break;
            }
            if (indexes.Length > 0)
            {
                IOManager.Instance.OnRunTypeChanged(RunType);
            }
            do
            {
                foreach (int index in indexes)
                {
                    if (IsCancelled)
                    {
                        return;
                    }
                    PatternReading pattern = patterns[index];
                    if (context.SourceResponse != null)
                    {
                        context.SourceResponse.ShowStimulus(pattern.Red, pattern.Green, pattern.Blue);
                    }
                    IOManager.Instance.OnStatusUpdate(RunType + " " + (index + 1) + "/" + patterns.Length);
                    context.Data.SetReading(RunType, index, meter.Read());
                }
                if (ReadCommand == MeterCommandTypes.ReadContinuous)
                {
                    Thread.Sleep(10);
                }
            }
            while (ReadCommand == MeterCommandTypes.ReadContinuous && !IsCancelled && indexes.Length > 0);
        }
    }
}
