namespace Cal.CalIO
{
    /// <summary>
    /// The measurements of a uniformity grid; each grid position is a run.
    /// </summary>
    public class UniformityDataSet : XYZ_CalDataSet, IMultiRunDataSet
    {
        public UniformityDataSet()
            : base(RunType.Uniformity)
        {
        }

        public int CurrentRunIndex
        {
            get { return PatternCursor; }
        }

        public int TotalRows { get; set; } = 3;

        public int TotalCols { get; set; } = 3;

        /// <summary>
        /// The grid row of the current position (runs go row by row).
        /// </summary>
        public int CurrentRow
        {
            get { return PatternCursor / TotalCols; }
            set { PatternCursor = value * TotalCols + CurrentCol; }
        }

        public int CurrentCol
        {
            get { return PatternCursor % TotalCols; }
            set { PatternCursor = CurrentRow * TotalCols + value; }
        }
    }
}
