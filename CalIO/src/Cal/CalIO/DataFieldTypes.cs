namespace Cal.CalIO
{
    /// <summary>
    /// The kind of value a data field holds.
    /// </summary>
    public enum DataFieldTypes
    {
        Numeric,
        Boolean,
        Bool = Boolean,
        String,
        MultiValue,
        MultiValued = MultiValue
    }
}
