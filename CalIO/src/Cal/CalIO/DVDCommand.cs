namespace Cal.CalIO
{
    /// <summary>
    /// A disc-player key and the IR code learned for it (empty until learned).
    /// </summary>
    public class DVDCommand
    {
        public DVDCommand()
        {
        }

        public DVDCommand(DVDCommands command)
        {
            Command = command;
            Code = string.Empty;
        }

        public DVDCommands Command { get; set; }

        public string Code { get; set; }
    }
}
