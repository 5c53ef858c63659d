namespace Cal.CalIO
{
    /// <summary>
    /// State of a device connection.
    /// </summary>
    public enum HardwareConnectionStatus
    {
        NotConnected,
        Connected,
        Good,
        Error,
        Unlicensed,
        FailDueToAlreadyAdded,
        OutOfContext
    }
}
