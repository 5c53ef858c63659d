namespace Cal.CalIO
{
    /// <summary>
    /// Which application a device is connected for.
    /// </summary>
    public enum hardwareApp
    {
        HARDWARE_APPLICATION_UI
    }
}
