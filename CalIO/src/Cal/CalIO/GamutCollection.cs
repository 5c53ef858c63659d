namespace Cal.CalIO
{
    /// <summary>
    /// The measurements of a gamut data set (each a <see cref="GamutMeasureDataPoint"/>).
    /// </summary>
    public class GamutCollection : MeasureCollection
    {
    }
}
