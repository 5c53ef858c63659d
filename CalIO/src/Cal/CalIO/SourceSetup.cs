namespace Cal.CalIO
{
    /// <summary>
    /// Network set-up of a pattern source: whether it waits for the source to connect, on which
    /// port, and the command that resynchronises it (empty when it has none).
    /// </summary>
    public class SourceSetup
    {
        public bool WaitConnect { get; set; }

        public int Port { get; set; }

        public string Resync { get; set; }
    }
}
