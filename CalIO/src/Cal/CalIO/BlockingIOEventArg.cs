using System;

namespace Cal.CalIO
{
    /// <summary>
    /// Carries the status message of a blocking IO event.
    /// </summary>
    public class BlockingIOEventArg : EventArgs
    {
        public BlockingIOEventArg(string statusMessage)
        {
            StatusMessage = statusMessage;
        }

        public string StatusMessage { get; private set; }
    }
}
