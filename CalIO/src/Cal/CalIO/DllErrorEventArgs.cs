using System;

namespace Cal.CalIO
{
    /// <summary>
    /// An error or warning code a device driver reported.
    /// </summary>
    public class DllErrorEventArgs : EventArgs
    {
        public DllErrorEventArgs(int errorValue)
        {
            ErrorValue = errorValue;
        }

        public int ErrorValue { get; private set; }
    }
}
