using System;
using System.Collections.Generic;
using System.Threading;
using CalAppPlatform;

namespace Cal.CalIO
{
    /// <summary>
    /// Runs device commands. Queued (sync) commands run one after another, in the order they were
    /// queued, on the manager's own thread; async commands run at once on a pool thread. Device
    /// access is serialised, so an async command waits for a running command to finish.
    /// </summary>
    public class IOManager
    {
        /// <summary>
        /// A single manager per process; the queue, the worker and the events are shared.
        /// </summary>
        private static readonly IOManager instance = new IOManager();

        private readonly Queue<ICalCommand> queue = new Queue<ICalCommand>();
        private readonly List<ICalCommand> running = new List<ICalCommand>();
        private readonly object deviceLock = new object();
        private Thread worker;

        public static IOManager Instance
        {
            get { return instance; }
        }

        public event RunTypeChangedEventHandler RunTypeChanged;

        public event BlockingIOEventHandler BlockingIOStarting;

        public event BlockingIOEventHandler BlockingIOEnding;

        public event BlockingIOEventHandler BlockingIO_StatusUpdate;

        public void EnqueueSyncCommand(ICalCommand command)
        {
            // The queue lock also guards starting the worker, so only one worker thread is ever
            // created.
            lock (queue)
            {
                queue.Enqueue(command);
                if (worker == null)
                {
                    worker = new Thread(RunQueue) { IsBackground = true, Name = "CalIO commands" };
                    // The apartment state can only be set before Start.
                    worker.SetApartmentState(ApartmentState.MTA);
                    worker.Start();
                }
                // Wakes the worker if it is waiting in RunQueue.
                Monitor.Pulse(queue);
            }
        }

        public void ExecuteAsyncCommand(ICalCommand command)
        {
            lock (running)
            {
                // Added before the pool thread starts, so Cancel finds the command at once.
                running.Add(command);
            }
            ThreadPool.QueueUserWorkItem(state => Run(command));
        }

        /// <summary>
        /// Cancels the queued and running commands of the context; their wait handles are set.
        /// </summary>
        public void Cancel(CalContext context)
        {
            List<ICalCommand> cancelled = new List<ICalCommand>();
            // This local shadows the field; the field is reached through this.running.
            List<ICalCommand> running = new List<ICalCommand>();
            lock (queue)
            {
                List<ICalCommand> kept = new List<ICalCommand>();
                while (queue.Count > 0)
                {
                    ICalCommand command = queue.Dequeue();
                    if (command.UsesContext(context))
                    {
                        cancelled.Add(command);
                    }
                    else
                    {
                        kept.Add(command);
                    }
                }
                // The remaining commands go back in their original order.
                kept.ForEach(queue.Enqueue);
            }
            lock (this.running)
            {
                // A snapshot is taken, so Cancel runs on the commands after the lock is released.
                running.AddRange(this.running.FindAll(command => command.UsesContext(context)));
            }
            foreach (ICalCommand command in running)
            {
                // Running commands get their wait handle set by Run's finally block.
                command.Cancel();
            }
            // Queued commands never reach the thread, so their waiters are released here.
            foreach (ICalCommand command in cancelled)
            {
                command.Cancel();
                command.WaitHandle.Set();
            }
        }

        public void OnRunTypeChanged(RunType newRunType)
        {
            RunTypeChangedEventHandler handler = RunTypeChanged;
            if (handler != null)
            {
                handler(this, new RunTypeChangedEventArg(newRunType));
            }
        }

        public void OnStatusUpdate(string statusMessage)
        {
            Raise(BlockingIO_StatusUpdate, statusMessage);
        }

        private void Raise(BlockingIOEventHandler handler, string statusMessage)
        {
            if (handler != null)
            {
                handler(this, new BlockingIOEventArg(statusMessage));
            }
        }

        private void RunQueue()
        {
            while (true)
            {
                ICalCommand command;
                lock (queue)
                {
                    // Loops because the queue can be empty when woken, e.g. after Cancel drained
                    // it.
                    while (queue.Count == 0)
                    {
                        Monitor.Wait(queue);
                    }
                    command = queue.Dequeue();
                    // Taken inside the queue lock, so a Cancel between Dequeue and Run still finds
                    // the command. The locks are taken in the order queue, then running.
                    lock (running)
                    {
                        running.Add(command);
                    }
                }
                // Only queued commands raise these; async commands do not.
                Raise(BlockingIOStarting, "");
                Run(command);
                Raise(BlockingIOEnding, "");
            }
        }

        private void Run(ICalCommand command)
        {
            try
            {
                // A command cancelled before this check is skipped, but it is still removed from
                // running and signalled.
                if (!command.WasCancled)
                {
                    lock (deviceLock)
                    {
                        command.Execute();
                    }
                }
            }
            catch (Exception ex)
            {
                // Logged and swallowed so the worker loop keeps running.
                AppLogger.WriteExceptionMessage(ex);
            }
            finally
            {
                lock (running)
                {
                    running.Remove(command);
                }
                // Set on every outcome, after the command has left running.
                command.WaitHandle.Set();
            }
        }
    }
}
