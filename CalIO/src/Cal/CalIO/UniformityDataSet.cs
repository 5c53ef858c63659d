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
    }
}
