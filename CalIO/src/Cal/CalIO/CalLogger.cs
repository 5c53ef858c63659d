using CalAppPlatform;

namespace Cal.CalIO
{
    /// <summary>
    /// The I/O log: messages whose level bit is on in LogLevel go to the application log.
    /// </summary>
    public class CalLogger
    {
        public int LogLevel { get; set; }

        public void Write(int level, UI_IO_DebugDevice device, string message)
        {
            if ((LogLevel & level) != 0)
            {
                AppLogger.WriteDebugMessage(device, message);
            }
        }
    }
}
