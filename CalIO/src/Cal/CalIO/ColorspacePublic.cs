namespace Cal.CalIO
{
    /// <summary>
    /// Keys of 3D LUT points.
    /// </summary>
    public static class ColorspacePublic
    {
        /// <summary>
        /// One key for a point's red, green and blue indexes (each below 1024).
        /// </summary>
        public static uint EncodeRGB_Index(ushort red, ushort green, ushort blue)
        {
            return ((uint)red << 20) | ((uint)green << 10) | blue;
        }
    }
}
