using System.Collections;

namespace Cal.CalIO
{
    /// <summary>
    /// A named set of the grey levels a display can be adjusted at: bit i for level i of 8-bit
    /// video.
    /// </summary>
    public class DatapointSetDescription
    {
        public DatapointSetDescription(string key, BitArray levels)
        {
            Key = key;
            DataPoint_8Bit_BitArray = levels;
        }

        public string Key { get; private set; }

        public BitArray DataPoint_8Bit_BitArray { get; private set; }

        public BitArray DataPointBitArray
        {
            get { return DataPoint_8Bit_BitArray; }
        }
    }
}
