namespace Cal.CalIO
{
    /// <summary>
    /// Handler for blocking IO events; the argument holds the status message.
    /// </summary>
    public delegate void BlockingIOEventHandler(object sender, BlockingIOEventArg e);
}
