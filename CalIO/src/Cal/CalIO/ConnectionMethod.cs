namespace Cal.CalIO
{
    /// <summary>
    /// How the application reaches a device.
    /// </summary>
    public enum ConnectionMethod
    {
        None,
        COMM,
        Socket,
        IR,
        Ext
    }
}
