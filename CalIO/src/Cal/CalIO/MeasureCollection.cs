using System.Collections.Generic;
using System.Linq;

namespace Cal.CalIO
{
    /// <summary>
    /// The measurements of a data set, in pattern order.
    /// </summary>
    public class MeasureCollection : ObservableRangeCollection<MeasureDataPoint>
    {
        /// <summary>
        /// The points in order of stimulus, for drawing the target luminance curve.
        /// </summary>
        public List<MeasureDataPoint> LuminanceTargetCollection
        {
            get { return this.OrderBy(p => p.StimulusPercent).ToList(); }
        }
    }
}
