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

        /// <summary>
        /// Calls back with the state once the action ran.
        /// </summary>
        public DirectHardwareCommand(IIOHardwareAction action, Action<object> completed, object state)
            : this((IOCommand)action, completed == null ? null : () => completed(state))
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
