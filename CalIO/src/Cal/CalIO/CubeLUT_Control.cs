using System.Collections;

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
        }

        public int[] NativeIndexes { get; private set; }

        /// <summary>
        /// The 8-bit grey levels the native points sit on.
        /// </summary>
        public BitArray NativeLUTPoints { get; set; }
    }
}
