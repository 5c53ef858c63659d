namespace CalUI
{
    /// <summary>
    /// One action of an actionable object: its command, the text after the agent in "AGENT.COMMAND".
    /// </summary>
    public class aoAction
    {
        public aoAction(string command)
        {
            Command = command;
        }

        public string Command { get; private set; }

        public override string ToString()
        {
            return Command;
        }
    }
}
