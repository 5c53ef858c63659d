namespace Cal.CalIO
{
    /// <summary>
    /// Shows one of the source's own patterns.
    /// </summary>
    public class PatternSourceSpecialtyCommand : PatternSourceCommand
    {
        /// <summary>
        /// RunType.NONE, since the pattern belongs to the source and to no run.
        /// </summary>
        public PatternSourceSpecialtyCommand(string command, string key, PatternShowTypes showType)
            : base(RunType.NONE, showType)
        {
            Command = command;
            Key = key;
        }

        public string Command { get; private set; }

        public string Key { get; private set; }

        public override void Execute(CalContext context)
        {
            // Without a source nothing is shown.
            if (context.SourceResponse != null)
            {
                // Only Command is sent to the source.
                context.SourceResponse.ShowSpecialtyPattern(Command);
            }
        }
    }
}
