namespace Cal.CalIO
{
    /// <summary>
    /// What a child window reads of its context: the measured data.
    /// </summary>
    public interface ChildCalibratorContext
    {
        CalData Data { get; }
    }
}
