namespace Cal.CalIO
{
    /// <summary>
    /// Marks a gamma curve defined by a single exponent.
    /// </summary>
    public interface IGammaExponent
    {
    }
}
