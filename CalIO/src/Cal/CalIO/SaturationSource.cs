using System;
using System.Collections.Generic;
using System.Linq;

namespace Cal.CalIO
{
    /// <summary>
    /// The saturation steps a source can show between black and a colour's level.
    /// </summary>
    public class SaturationSource
    {
        private readonly SourceSaturationDescription description;

        public SaturationSource(SourceSaturationDescription description)
        {
            this.description = description;
        }

        /// <summary>
        /// The steps (percent) whose codes between the black code and the colour's code are
        /// distinct; the lowest wins when two round to the same code.
        /// </summary>
        public List<double> GetAvailablePercentages(ushort blackBit, ushort maxBit, bool is8Bit)
        {
            HashSet<int> codes = new HashSet<int>();
            List<double> available = new List<double>();
            foreach (double percent in (description.Percentages ?? new double[0]).OrderBy(p => p))
            {
                int code = (int)Math.Round(blackBit + percent / 100.0 * (maxBit - blackBit));
                if (codes.Add(code))
                {
                    available.Add(percent);
                }
            }
            return available;
        }
    }
}
