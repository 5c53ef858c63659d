namespace Cal.CalIO
{
    /// <summary>
    /// A data set that holds several runs of its patterns.
    /// </summary>
    public interface IMultiRunDataSet
    {
        int CurrentRunIndex { get; }
    }
}
