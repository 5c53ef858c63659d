using System.Collections.Generic;

namespace Cal.CalIO
{
    /// <summary>
    /// A data set that can show a subset of its measurements.
    /// </summary>
    public interface IFilterableDataset
    {
        IEnumerable<MeasureDataPoint> FilteredPoints { get; }
    }
}
