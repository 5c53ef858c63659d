namespace Cal.CalIO
{
    /// <summary>
    /// How a display control is edited.
    /// </summary>
    public enum DisplayControlTypes
    {
        Blank,
        Bool,
        Button,
        Enum,
        Range,
        Text
    }
}
