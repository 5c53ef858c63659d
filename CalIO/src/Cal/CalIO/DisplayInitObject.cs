using System.Collections;

namespace Cal.CalIO
{
    public class DisplayInitObject : HardwareInitObject
    {
        public DisplayInitObject(string displayKey, int commID, DisplayDeviceInfo displayInfo)
        {
            DisplayKey = displayKey;
            CommID = commID;
            DisplayInfo = displayInfo;
            // Of 256 levels, only bits 0 and 255 are set, so the one default set is a two-point
            // black and white ramp.
            BitArray ends = new BitArray(256);
            ends[0] = true;
            ends[255] = true;
            DataPointsAvailable = new DatapointSetDescription[] { new DatapointSetDescription("2_POINT", ends) };
            // An empty array, not null, so callers can enumerate it without a check.
            MemoriesAvailable = new MemorySetting[0];
        }

        public string DisplayKey { get; private set; }

        public DisplayDeviceInfo DisplayInfo { get; private set; }

        /// <summary>
        /// The grey-scale point sets before the display is connected and can tell its own.
        /// </summary>
        public DatapointSetDescription[] DataPointsAvailable { get; private set; }

        public MemorySetting[] MemoriesAvailable { get; private set; }
    }
}
