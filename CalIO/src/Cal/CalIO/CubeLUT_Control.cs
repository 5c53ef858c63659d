using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Cal.CalIO
{
    /// <summary>
    /// A display's 3D LUT: the pattern indexes of its native points.
    /// </summary>
    public class CubeLUT_Control
    {
        public CubeLUT_Control(int[] nativeIndexes)
        {
            NativeIndexes = nativeIndexes ?? new int[0];
            NativeLUTPoints = new BitArray(256);
            AvailableIndexes = NativeIndexes.Select(index => (ushort)index).ToArray();
            LUT = new Dictionary<uint, CubeLUT_Point>();
            foreach (ushort red in AvailableIndexes)
            {
                foreach (ushort green in AvailableIndexes)
                {
                    foreach (ushort blue in AvailableIndexes)
                    {
                        LUT[ColorspacePublic.EncodeRGB_Index(red, green, blue)] = new CubeLUT_Point(red, green, blue);
                    }
                }
            }
        }

        /// <summary>
        /// The indexes of the LUT's points on each axis.
        /// </summary>
        public ushort[] AvailableIndexes { get; private set; }

        /// <summary>
        /// The LUT's points by their key (ColorspacePublic.EncodeRGB_Index); each starts giving
        /// its own input.
        /// </summary>
        public Dictionary<uint, CubeLUT_Point> LUT { get; private set; }

        public int[] NativeIndexes { get; private set; }

        /// <summary>
        /// The 8-bit grey levels the native points sit on.
        /// </summary>
        public BitArray NativeLUTPoints { get; set; }
    }
}
