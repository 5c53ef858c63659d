namespace FenbeDor
{
    /// <summary>
    /// Fill rule of a path: 0 is non-zero winding, 1 even-odd (the renderer casts these ints).
    /// </summary>
    enum ZeroWindingRuleType
    {
        eZeroWindingNonZero = 0,
        eZeroWindingEvenOdd = 1
    }
}
