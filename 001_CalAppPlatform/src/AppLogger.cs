using System;
using System.IO;

namespace CalAppPlatform
{
    /// <summary>
    /// Writes debug and exception messages, each with its time and device tag, to the log file.
    /// </summary>
    public static class AppLogger
    {
        private static readonly object locker = new object();

        static AppLogger()
        {
            LogFilePath = Path.Combine(Path.GetTempPath(), "CalAppPlatform.log");
        }

        /// <summary>
        /// Gets or sets the file the messages are appended to.
        /// </summary>
        public static string LogFilePath { get; set; }

        public static void WriteDebugMessage(UI_IO_DebugDevice device, string message)
        {
            Write(device, message);
        }

        public static void WriteExceptionMessage(Exception ex)
        {
            if (ex != null)
                Write(UI_IO_DebugDevice.DotNetException, ex.ToString());
        }

        private static void Write(UI_IO_DebugDevice device, string message)
        {
            string line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " [" + device + "] " + message + Environment.NewLine;
            lock (locker)
            {
                try
                {
                    File.AppendAllText(LogFilePath, line);
                }
                catch (IOException)
                {
                    // Logging never stops the caller.
                }
                catch (UnauthorizedAccessException)
                {
                }
            }
        }
    }
}
