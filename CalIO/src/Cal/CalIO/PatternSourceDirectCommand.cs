namespace Cal.CalIO
{
    /// <summary>
    /// Shows the pattern at a position of the run.
    /// </summary>
    public class PatternSourceDirectCommand : PatternSourceCommand
    {
        private readonly int position;

        public PatternSourceDirectCommand(RunType runType, int position, PatternShowTypes showType)
            : base(runType, showType)
        {
            this.position = position;
        }

        /// <summary>
        /// The run index picks one of several runs of the same kind; this data keeps one.
        /// </summary>
        public PatternSourceDirectCommand(RunType runType, int position, int runIndex, PatternShowTypes showType)
            : this(runType, position, showType)
        {
            RunIndex = runIndex;
        }

        public int RunIndex { get; private set; }

        public override void Execute(CalContext context)
        {
            Show(context, position);
        }
    }
}
