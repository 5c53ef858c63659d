namespace Cal.CalIO
{
    /// <summary>
    /// The disc-player keys an IR remote sends.
    /// </summary>
    public enum DVDCommands
    {
        Menu,
        Up,
        Down,
        Left,
        Right,
        Next,
        Prev,
        Enter,
        Play,
        Pause,
        Stop
    }
}
