namespace Cal.CalIO
{
    /// <summary>
    /// The measurements of a uniformity grid: one position per cell, row by row. Its runs are the
    /// colours the positions show, in GamutColor order (white, the primaries, the secondaries).
    /// </summary>
    public class UniformityDataSet : XYZ_CalDataSet, IMultiRunDataSet
    {
        private int _CurrentRunIndex;

        public UniformityDataSet()
            : base(RunType.Uniformity)
        {
        }

        /// <summary>
        /// Another run empties the positions; they are made anew in its colour when next shown or
        /// read.
        /// </summary>
        public int CurrentRunIndex
        {
            get { return _CurrentRunIndex; }
            set
            {
                if (value != _CurrentRunIndex)
                {
                    _CurrentRunIndex = value;
                    ClearData();
                    OnCursorMoved();
                }
            }
        }

        public int TotalRows { get; set; } = 3;

        public int TotalCols { get; set; } = 3;

        /// <summary>
        /// The grid row of the current position (positions go row by row).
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
