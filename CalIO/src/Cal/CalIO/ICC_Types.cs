namespace Cal.CalIO
{
    /// <summary>
    /// What an ICC profile is built from.
    /// </summary>
    public enum ICC_Types
    {
        Full,
        SingleRamp
    }
}
