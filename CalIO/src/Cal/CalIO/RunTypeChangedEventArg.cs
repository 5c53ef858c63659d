using System;

namespace Cal.CalIO
{
    /// <summary>
    /// The run type a run changed to.
    /// </summary>
    public class RunTypeChangedEventArg : EventArgs
    {
        public RunTypeChangedEventArg(RunType newRunType)
        {
            NewRunType = newRunType;
        }

        public RunType NewRunType { get; private set; }
    }
}
