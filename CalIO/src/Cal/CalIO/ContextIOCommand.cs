using System;
using System.Linq;
using System.Threading;

namespace Cal.CalIO
{
    /// <summary>
    /// Runs device work on one or more contexts; the callback, if any, gets the state once the
    /// work is done or cancelled, posted to the UI thread or sent when RunCallBackAsSend is set.
    /// </summary>
    public class ContextIOCommand : ICalCommand
    {
        private readonly IOCommand command;
        private readonly CalContext[] contexts;
        private readonly SendOrPostCallback callback;
        private readonly object state;

        public ContextIOCommand(IOCommand command, CalContext context)
            : this(command, new CalContext[] { context }, null, null)
        {
        }

        public ContextIOCommand(IOCommand command, CalContext context, SendOrPostCallback callback, object state)
            : this(command, new CalContext[] { context }, callback, state)
        {
        }

        public ContextIOCommand(IOCommand command, CalContext[] contexts)
            : this(command, contexts, null, null)
        {
        }

        public ContextIOCommand(IOCommand command, CalContext[] contexts, SendOrPostCallback callback, object state)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }
            this.command = command;
            // Null contexts become an empty list. Execute then runs nothing but still calls the
            // callback.
            this.contexts = contexts ?? new CalContext[0];
            this.callback = callback;
            this.state = state;
            WaitHandle = new ManualResetEvent(false);
        }

        public IOCommand Command
        {
            get { return command; }
        }

        public bool RunCallBackAsSend { get; set; }

        public CalCommandOrderPosition IsLastCommand { get; set; }

        public ManualResetEvent WaitHandle { get; private set; }

        public bool WasCancled { get; private set; }

        public bool UsesContext(CalContext context)
        {
            return contexts.Contains(context);
        }

        public void Execute()
        {
            try
            {
                foreach (CalContext context in contexts)
                {
                    // Cancellation is checked only between contexts; a command already running
                    // sees it through its IsCancelled flag.
                    if (WasCancled)
                    {
                        break;
                    }
                    command.Execute(context);
                }
            }
            finally
            {
                // In finally, so the callback also runs when a command throws. The exception still
                // propagates afterwards.
                RunCallback();
            }
        }

        public void Cancel()
        {
            WasCancled = true;
            // Both flags are needed: WasCancled stops the loop, and IsCancelled reaches the
            // command itself.
            command.IsCancelled = true;
        }

        private void RunCallback()
        {
            if (callback == null)
            {
                return;
            }
            if (RunCallBackAsSend)
            {
                // The state is captured here and passed to the callback as given.
                CalUISync.Instance.DoSendSync_(o => callback(state));
            }
            else
            {
                CalUISync.Instance.DoPostAsync_(o => callback(state));
            }
        }
    }
}
