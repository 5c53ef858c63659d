namespace Cal.CalIO
{
    /// <summary>
    /// A pattern of the source's own, shown by its command.
    /// </summary>
    public class SpecialtyPattern
    {
        public SpecialtyPattern(string key, string command)
        {
            Key = key;
            Command = command;
        }

        public string Key { get; private set; }

        public string Command { get; private set; }
    }
}
