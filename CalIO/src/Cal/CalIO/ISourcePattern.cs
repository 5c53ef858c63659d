namespace Cal.CalIO
{
    /// <summary>
    /// A pattern the pattern window offers; the meta command names its kind (RGB, CONTRAST, ...).
    /// </summary>
    public interface ISourcePattern
    {
        string MetaCommand { get; }

        bool IsVideoLevel { get; }

        /// <summary>
        /// The window size the pattern was asked for, in percent of the screen.
        /// </summary>
        double CommandWindowSize { get; }
    }
}
