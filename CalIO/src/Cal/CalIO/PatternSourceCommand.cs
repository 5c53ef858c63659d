namespace Cal.CalIO
{
    /// <summary>
    /// Shows a pattern of a run on the context's source.
    /// </summary>
    public abstract class PatternSourceCommand : IOCommand
    {
        protected PatternSourceCommand(RunType runType, PatternShowTypes showType)
        {
            RunType = runType;
            ShowType = showType;
        }

        public RunType RunType { get; private set; }

        public PatternShowTypes ShowType { get; private set; }

        /// <summary>
        /// The run's points in the context, made from its options when there are none yet.
        /// </summary>
        protected CalDataSet GetPoints(CalContext context)
        {
            return CalDataPatterns.GetPoints(context.Data, RunType, context.Options);
        }

        /// <summary>
        /// Moves the run's cursor to the position and shows that point (black when hiding).
        /// </summary>
        protected void Show(CalContext context, int position)
        {
            CalDataSet set = GetPoints(context);
            if (context.SourceResponse == null || set == null || set.Measurements.Count == 0)
            {
                return;
            }
            set.PatternCursor = position;
            if (ShowType == PatternShowTypes.Hide)
            {
                context.SourceResponse.ShowStimulus(0, 0, 0);
                return;
            }
            MeasureDataPoint point = set.GetSingleMeasure(set.PatternCursor);
            context.SourceResponse.ShowStimulus(point.Red_StimulusPercent, point.Green_StimulusPercent, point.Blue_StimulusPercent);
        }
    }
}
