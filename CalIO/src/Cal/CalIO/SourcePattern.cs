namespace Cal.CalIO
{
    /// <summary>
    /// A pattern the source shows by its own command (a specialty pattern).
    /// </summary>
    public class SourcePattern : ISourcePattern
    {
        public SourcePattern(string command)
        {
            Command = command;
        }

        public string Command { get; private set; }

        public string MetaCommand
        {
            get { return Command; }
        }

        public bool IsVideoLevel { get; set; }

        public double CommandWindowSize
        {
            get { return 100; }
        }
    }
}
