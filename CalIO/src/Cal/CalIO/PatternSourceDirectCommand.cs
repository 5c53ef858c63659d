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
            RunIndex = -1;
        }

        /// <summary>
        /// The run index picks one of the runs of a data set that has several (IMultiRunDataSet);
        /// the position is shown in that run.
        /// </summary>
        public PatternSourceDirectCommand(RunType runType, int position, int runIndex, PatternShowTypes showType)
            : this(runType, position, showType)
        {
            RunIndex = runIndex;
        }

        /// <summary>
        /// -1 when no run is given: the data set's current run stays.
        /// </summary>
        public int RunIndex { get; private set; }

        public override void Execute(CalContext context)
        {
            IMultiRunDataSet runs = CalData.GetDataSets(context.Data, RunType) as IMultiRunDataSet;
            if (runs != null && RunIndex >= 0)
            {
                CalUISync.Instance.DoSendSync_(state => runs.CurrentRunIndex = RunIndex);
            }
            Show(context, position);
        }
    }
}
