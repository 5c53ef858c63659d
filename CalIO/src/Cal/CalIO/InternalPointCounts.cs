namespace Cal.CalIO
{
    /// <summary>
    /// Points of a luminance ramp cube; the name is the count (EOP: points past the ends).
    /// </summary>
    public enum InternalPointCounts
    {
        _0_EOP = 0,
        _3_EOP = 3,
        _4_EOP = 4,
        _7_EOP = 7,
        _32767 = 32767
    }
}
