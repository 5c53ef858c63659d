using System.Collections;

namespace Cal.CalIO
{
    /// <summary>
    /// The stimulus levels of a ramp: one bit per code value of the bit depth, set where a pattern
    /// is measured.
    /// </summary>
    public class CalLevels
    {
        public int BitDepth { get; set; }

        public bool IsVideo { get; set; }

        public BitArray PatternMask { get; set; }

        public CalLevelsFamily LevelFamily { get; set; }
    }
}
