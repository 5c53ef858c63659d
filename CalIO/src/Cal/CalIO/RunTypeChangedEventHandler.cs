namespace Cal.CalIO
{
    /// <summary>
    /// Handles a change of the current run type.
    /// </summary>
    public delegate void RunTypeChangedEventHandler(object sender, RunTypeChangedEventArg e);
}
