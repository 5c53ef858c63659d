namespace Cal.CalIO
{
    /// <summary>
    /// Units in which a stimulus level is shown.
    /// </summary>
    public enum StimulusUnits
    {
        Percent,
        Bit8,
        Bit10
    }
}
