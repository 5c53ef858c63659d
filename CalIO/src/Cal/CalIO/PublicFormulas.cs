namespace Cal.CalIO
{
    public static class PublicFormulas
    {
        /// <summary>
        /// One number for a drive's codes: red, green and blue in 16 bits each.
        /// </summary>
        public static ulong EncodeRGB_Index(ushort red, ushort green, ushort blue)
        {
            return ((ulong)red << 32) | ((ulong)green << 16) | blue;
        }
    }
}
