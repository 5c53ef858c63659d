namespace Cal.CalIO
{
    /// <summary>
    /// The profile versions that can be chosen.
    /// </summary>
    public enum ICC_Versions
    {
        V2,
        V4
    }
}
