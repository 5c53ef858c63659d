using System;
using System.Linq;

namespace Cal.CalIO
{
    /// <summary>
    /// A cube measured along its grey ramp, with a chosen number of colour points per step
    /// (the InternalPointCounts names).
    /// </summary>
    public class LuminanceRampCubeDescription : CubeDescription
    {
        public LuminanceRampCubeDescription(CubeDescription_XML description)
            : base(description)
        {
            int luma = ToMask(description.LumaMask).CountActiveBits();
            int chroma = GetChromaPoints().CountActiveBits();
            // Value n gives luma × (n + 1) points, e.g. 17 luma points and n = 2 give 51. _32767
            // gives the full cube of chroma points instead.
            DetailOptions = Enum.GetValues(typeof(InternalPointCounts)).Cast<InternalPointCounts>()
                .Select(count => new CubeDetailOption(count.ToString(), count == InternalPointCounts._32767 ? chroma * chroma * chroma : luma * (1 + (int)count)))
                .ToArray();
            // The first option is the default until Restore matches a key.
            SelectedDetailOption = DetailOptions[0];
        }

        public CubeDetailOption[] DetailOptions { get; private set; }

        public override void Restore(string state)
        {
            // An unknown state keeps the current selection.
            CubeDetailOption option = DetailOptions.FirstOrDefault(o => o.Key == state);
            if (option != null)
            {
                SelectedDetailOption = option;
            }
        }
    }
}
