namespace Cal.CalIO
{
    /// <summary>
    /// Where a measured point sits in its run's patterns.
    /// </summary>
    public interface IMeasureDataPointInfo
    {
        int PatternIndex { get; }
    }
}
