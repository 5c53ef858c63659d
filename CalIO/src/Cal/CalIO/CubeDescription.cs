using System.Collections;
using System.Linq;

namespace Cal.CalIO
{
    /// <summary>
    /// A full cube: every combination of the chroma levels on the three channels.
    /// </summary>
    public class CubeDescription : ICubeDescription
    {
        /// <summary>
        /// The FULL count is taken once, here: 5 active levels give 5 * 5 * 5 = 125 points.
        /// </summary>
        public CubeDescription(CubeDescription_XML description)
        {
            Description = description;
            int levels = GetChromaPoints().CountActiveBits();
            SelectedDetailOption = new CubeDetailOption("FULL", levels * levels * levels);
        }

        public CubeDescription_XML Description { get; private set; }

        public CubeDetailOption SelectedDetailOption { get; set; }

        public BitArray GetChromaPoints()
        {
            // The luma mask stands in when there is no chroma mask.
            return ToMask(Description.ChromaMask ?? Description.LumaMask);
        }

        public virtual string GetSaveState()
        {
            return SelectedDetailOption.Key;
        }

        public virtual void Restore(string state)
        {
        }

        internal static BitArray ToMask(string mask)
        {
            // Each '1' sets a bit and any other character clears it; a null mask gives an empty
            // array.
            return new BitArray((mask ?? string.Empty).Select(c => c == '1').ToArray());
        }
    }
}
