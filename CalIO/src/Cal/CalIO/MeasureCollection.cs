namespace Cal.CalIO
{
    /// <summary>
    /// The measurements of a data set, in pattern order.
    /// </summary>
    public class MeasureCollection : ObservableRangeCollection<MeasureDataPoint>
    {
    }
}
