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
        /// The position of the run's cursor in the context.
        /// </summary>
        protected static int GetCursor(CalContext context, RunType runType)
        {
            int cursor;
            return context.PatternCursors.TryGetValue(runType, out cursor) ? cursor : 0;
        }

        protected void Show(CalContext context, int position)
        {
            PatternReading[] patterns = context.Data.GetReadings(RunType);
            if (context.SourceResponse == null || patterns.Length == 0)
            {
                return;
            }
            if (position < 0)
            {
                position = 0;
            }
            if (position >= patterns.Length)
            {
                position = patterns.Length - 1;
            }
            context.PatternCursors[RunType] = position;
            if (ShowType == PatternShowTypes.Hide)
            {
                context.SourceResponse.ShowStimulus(0, 0, 0);
                return;
            }
            PatternReading pattern = patterns[position];
            context.SourceResponse.ShowStimulus(pattern.Red, pattern.Green, pattern.Blue);
        }
    }
}
