namespace FenbeDor
{
    /// <summary>
    /// A glyph to draw: its index in the font and its origin on the page.
    /// </summary>
    struct glyphType
    {
        public uint mIndex;
        public double x;
        public double y;
    }
}
