namespace Cal.CalIO
{
    /// <summary>
    /// Where a gamut's white point comes from.
    /// </summary>
    public enum WhitePointTargets
    {
        Standard,
        Measured
    }
}
