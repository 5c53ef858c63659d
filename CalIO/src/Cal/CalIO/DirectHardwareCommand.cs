using System;
using System.Threading;

namespace Cal.CalIO
{
    /// <summary>
    /// Runs device work that belongs to no context (resets, display updates); the completion, if
    /// any, runs on the I/O thread once the work is done.
    /// </summary>
    public class DirectHardwareCommand : ICalCommand
    {
        private readonly IOCommand command;
        private readonly VoidDelegate completed;

        public DirectHardwareCommand(IOCommand command)
            : this(command, null)
        {
        }

        public DirectHardwareCommand(IOCommand command, VoidDelegate completed)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }
            this.command = command;
            this.completed = completed;
            WaitHandle = new ManualResetEvent(false);
        }

        public CalCommandOrderPosition IsLastCommand { get; set; }

        public ManualResetEvent WaitHandle { get; private set; }

        public bool WasCancled { get; private set; }

        public bool UsesContext(CalContext context)
        {
            return false;
        }

        public void Execute()
        {
            try
            {
                command.Execute(null);
            }
            finally
            {
                if (completed != null)
                {
                    completed();
                }
            }
        }

        public void Cancel()
        {
            WasCancled = true;
            command.IsCancelled = true;
        }
    }
}
