namespace Cal.CalIO
{
    /// <summary>
    /// The standard observers. Colorimetry_2004 is the CIE 1931 2 degree observer of CIE 15:2004.
    /// </summary>
    public enum ColorMatchingFunction
    {
        Colorimetry_2004
    }
}
