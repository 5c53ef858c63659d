namespace Cal.CalIO
{
    /// <summary>
    /// The steps of a meter's individual functions.
    /// </summary>
    public enum MeterEventCommand
    {
        Reset,
        Init,
        Setup,
        Measure
    }
}
