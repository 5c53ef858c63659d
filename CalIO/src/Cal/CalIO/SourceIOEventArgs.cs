using System;

namespace Cal.CalIO
{
    public class SourceIOEventArgs : EventArgs
    {
        public SourceIOEventArgs(SourceHardwareResponse source)
        {
            Source = source;
        }

        public SourceHardwareResponse Source { get; private set; }
    }
}
