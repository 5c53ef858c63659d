namespace Cal.CalIO
{
    /// <summary>
    /// Puts the options a display command needs on the options it runs under.
    /// </summary>
    public delegate void DisplayCommandOptionsUpdater(IOptions options);
}
