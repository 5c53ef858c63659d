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
        }

        public int[] NativeIndexes { get; private set; }

        public int NativeLUTPoints
        {
            get { return NativeIndexes.Length; }
        }
    }
}
