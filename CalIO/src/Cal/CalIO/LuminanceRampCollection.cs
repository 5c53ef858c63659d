using System.Collections.Generic;
using System.Linq;

namespace Cal.CalIO
{
    /// <summary>
    /// The measurements of a grayscale ramp.
    /// </summary>
    public class LuminanceRampCollection : MeasureCollection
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
