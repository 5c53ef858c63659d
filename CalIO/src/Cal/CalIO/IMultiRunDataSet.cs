namespace Cal.CalIO
{
    /// <summary>
    /// A data set whose patterns come in several runs, one of them current.
    /// </summary>
    public interface IMultiRunDataSet
    {
        int CurrentRunIndex { get; set; }
    }
}
