namespace Cal.CalIO
{
    /// <summary>
    /// Separators for string.Split.
    /// </summary>
    public static class QuickSplit
    {
        public static readonly char[] Comma = { ',' };
    }
}
