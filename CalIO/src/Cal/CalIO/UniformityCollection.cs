namespace Cal.CalIO
{
    /// <summary>
    /// One position of the uniformity grid.
    /// </summary>
    public class UniformityCollection
    {
        public UniformityCollection(int row, int col)
        {
            Row = row;
            Col = col;
        }

        public int Row { get; private set; }

        public int Col { get; private set; }
    }
}
