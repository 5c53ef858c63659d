namespace Cal.CalIO
{
    /// <summary>
    /// How a source command shows its pattern.
    /// </summary>
    public enum PatternShowTypes
    {
        Show,
        Hide,
        ToTestPattern,
        ToSpecialtyPattern
    }
}
