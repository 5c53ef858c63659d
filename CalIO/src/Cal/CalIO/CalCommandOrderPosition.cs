namespace Cal.CalIO
{
    /// <summary>
    /// Where a command stands in a queued run.
    /// </summary>
    public enum CalCommandOrderPosition
    {
        First,
        Last
    }
}
