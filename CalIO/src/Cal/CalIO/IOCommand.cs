namespace Cal.CalIO
{
    /// <summary>
    /// Device work that a context or hardware command carries to the I/O thread.
    /// </summary>
    public abstract class IOCommand : IIOHardwareAction
    {
        /// <summary>
        /// Set when the command is cancelled; long work stops at its next step.
        /// </summary>
        public bool IsCancelled { get; internal set; }

        /// <summary>
        /// Runs the work; the context is null for direct hardware commands.
        /// </summary>
        public abstract void Execute(CalContext context);
    }
}
