using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Cal.CalIO
{
    /// <summary>
    /// Picks level sets that fit a display's adjustment points or another selection.
    /// </summary>
    public static class AvailableLevelsCalculator
    {
        /// <summary>
        /// The candidate sharing the most levels with the current one (the first on a tie).
        /// </summary>
        public static CalLevels GetBestLevelMatch(CalLevels current, IEnumerable<CalLevels> candidates)
        {
            List<CalLevels> list = candidates.ToList();
            if (current == null || list.Count == 0)
            {
                return list.FirstOrDefault();
            }
            return list.OrderByDescending(levels => Shared(levels.PatternMask, current.PatternMask)).First();
        }

        /// <summary>
        /// The set that holds every adjustment point of the display with the fewest other
        /// levels; when none holds them all, the one holding most of them. Null without sets.
        /// </summary>
        public static CalLevels CalculateBestLevels(BitArray displayPoints, IEnumerable<CalLevels> available, IOptions options)
        {
            BitArray points = Utility.Get_8Bit_Array(displayPoints);
            int wanted = points.CountActiveBits();
            return available
                .Select(levels => new { Levels = levels, Mask = Utility.Get_8Bit_Array(levels.PatternMask) })
                .OrderByDescending(c => Shared(c.Mask, points))
                .ThenBy(c => c.Mask.CountActiveBits() - wanted)
                .Select(c => c.Levels)
                .FirstOrDefault();
        }

        /// <summary>
        /// The description whose luminance levels are the mask, or a new luminance-ramp
        /// description of them.
        /// </summary>
        public static CubeDescription_XML FindNewCubeDescriptionFromBitmask(string mask, IEnumerable<CubeDescription_XML> available)
        {
            CubeDescription_XML found = available.FirstOrDefault(description => description.LumaMask == mask);
            return found ?? new CubeDescription_XML() { Key = "Custom", Name = "Custom", CubeType = CubeDescriptionTypes.LuminanceRamp, LumaMask = mask, ChromaMask = mask };
        }

        private static int Shared(BitArray first, BitArray second)
        {
            int shared = 0;
            for (int i = 0; i < first.Length && i < second.Length; i++)
            {
                if (first[i] && second[i])
                {
                    shared++;
                }
            }
            return shared;
        }
    }
}
