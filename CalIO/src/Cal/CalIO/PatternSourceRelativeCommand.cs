namespace Cal.CalIO
{
    /// <summary>
    /// Moves the run's cursor (first, last, next, previous) and shows the pattern there.
    /// </summary>
    public class PatternSourceRelativeCommand : PatternSourceCommand
    {
        private readonly PatternCursorMoveType move;

        public PatternSourceRelativeCommand(RunType runType, PatternCursorMoveType move, PatternShowTypes showType)
            : base(runType, showType)
        {
            this.move = move;
        }

        public override void Execute(CalContext context)
        {
            CalDataSet set = GetPoints(context);
            if (set == null)
            {
                return;
            }
            int count = set.Measurements.Count;
            int cursor = set.PatternCursor;
            // Any other move keeps the cursor where it was.
            switch (move)
            {
                case PatternCursorMoveType.First:
                    cursor = 0;
                    break;
                case PatternCursorMoveType.Last:
                    // With no points this gives -1.
                    cursor = count - 1;
                    break;
                case PatternCursorMoveType.Next:
                    // Next wraps from the last point to the first, e.g. cursor 4 of 5 points goes
                    // to 0.
                    cursor = cursor + 1 < count ? cursor + 1 : 0;
                    break;
                case PatternCursorMoveType.Previous:
                    // Previous wraps from the first point to the last, e.g. cursor 0 of 5 goes to
                    // 4.
                    cursor = cursor > 0 ? cursor - 1 : count - 1;
                    break;
            }
            Show(context, cursor);
        }
    }
}
