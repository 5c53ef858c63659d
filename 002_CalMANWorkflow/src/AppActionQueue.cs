/*
 * Runs app actions one after another on a single background worker thread, using one shared
 * instance. Callers hand actions to EnqueueSyncCommand. Async actions run at once on the calling
 * thread. The rest join a FIFO queue, which the worker drains; when idle, the worker sleeps until
 * an auto-reset signal wakes it. ExecuteCommand sends each action to the static agent that matches
 * its Agent, checks and updates the cancel flag on the action's container, and runs the completion
 * callback whether the action succeeded, was skipped or threw. All queue access goes through one
 * lock object, which is also exposed as SyncRoot, and ClearIO_Context prunes queued actions under
 * it.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Cal.CalIO;

namespace CalMAN_Workflow
{
    /// <summary>
    /// Singleton app action queue - agent for executing app actions
    /// </summary>
    public sealed class AppActionQueue
    {
        /// <summary>
        /// Guards only the first creation of the shared instance; queue work uses locker instead.
        /// </summary>
        private static readonly object singletonLock = new object();
        private static AppActionQueue _IOManager;
        private Thread syncWorker = null;
        /// <summary>
        /// Auto-reset, so each Set wakes the idle worker once; extra Sets while the worker is busy
        /// collapse into one wake-up, which is enough because the worker empties the queue before
        /// it waits again.
        /// </summary>
        private EventWaitHandle syncQueueWaitHandle = new AutoResetEvent(false);
        /// <summary>
        /// Holds only non-async actions, in arrival order; if a null entry is dequeued the worker
        /// loop ends. ClearIO_Context replaces the whole queue object, so every access must go
        /// through locker.
        /// </summary>
        private Queue<IAppAction> syncCommandQueue = new Queue<IAppAction>();
        /// <summary>
        /// One lock covers queue reads, writes and replacement, the running of async actions, and
        /// the callbacks of cleared or dropped actions.
        /// </summary>
        private object locker = new Object();

        /// <summary>
        /// Starts signaled; ClearIO_Context resets it while rebuilding the queue and sets it again
        /// afterwards, and the idle worker waits on it before waiting for new work.
        /// </summary>
        private ManualResetEvent cancelHandle = new ManualResetEvent(true);

        /// <summary>
        /// Singleton contructor
        /// </summary>
        private AppActionQueue()
        {
            // The worker starts as soon as the instance exists, so the first access to Instance
            // also starts queue processing.
            syncWorker = new Thread(SyncWork);
            // A background thread does not keep the process alive once the foreground threads have
            // ended.
            syncWorker.IsBackground = true;
            syncWorker.SetApartmentState(ApartmentState.MTA);
            syncWorker.Name = "AppActionQueue";
            syncWorker.Start();
        }

        /// <summary>
        /// Singleton Instance Accessor
        /// </summary>
        public static AppActionQueue Instance
        {
            get
            {
                // Double-checked: the unlocked test avoids the lock once the instance exists, and
                // the locked test stops two first callers from each building an instance and a
                // worker thread.
                if (_IOManager == null)
                {
                    lock (singletonLock)
                    {
                        if (_IOManager == null)
                        {
                            _IOManager = new AppActionQueue();
                        }
                    }
                }

                return _IOManager;
            }
        }

        /// <summary>
        /// SyncRoot object used for locking
        /// </summary>
        public Object SyncRoot
        {
            // Any code that locks this object blocks enqueueing, clearing and the worker's dequeue
            // until it lets go.
            get { return locker; }
        }

        /// <summary>
        /// Enqueue app action commands
        /// </summary>
        /// <param name="newCommand"></param>
        public void EnqueueSyncCommand(IAppAction newCommand)
        {
            bool signalWait = false;

            // Async actions execute right here on the caller's thread while locker is held. They
            // never overlap queue changes, but they can overlap a queued action, which the worker
            // runs outside the lock.
            lock (locker)
            {
                if (newCommand.Async)
                {
                    ExecuteCommand(newCommand);
                }
                else
                {
                    signalWait = true;
                    syncCommandQueue.Enqueue(newCommand);
                }
            }

            // The signal is raised after leaving the lock, so the woken worker does not contend
            // with this caller for it.
            if (signalWait)
            {
                syncQueueWaitHandle.Set();
            }
        }

        /// <summary>
        /// Clear command associated with given context
        /// </summary>
        /// <param name="context"></param>
        public void ClearIO_Context(CalContext context)
        {
            lock (locker)
            {
                cancelHandle.Reset();

                Queue<IAppAction> updated = new Queue<IAppAction>();
                bool skip = false;

                // Once an action with the same context object (compared by reference) is met, skip
                // stays true, so that action and every action behind it are removed, whatever
                // their context. For example, clearing B from the queue A1,B1,A2,B2 keeps only A1.
                // Each removed action gets its callback with null, still under the lock; null
                // entries are dropped without a callback.
                while (syncCommandQueue.Count > 0)
                {
                    IAppAction working = syncCommandQueue.Dequeue();

                    if (working != null)
                    {
                        if (ReferenceEquals(working.IO_Context, context))
                        {
                            skip = true;
                        }

                        if (skip == false)
                        {
                            updated.Enqueue(working);
                        }
                        else
                        {
                            if (working.CompletedCallback != null)
                            {
                                working.CompletedCallback(null);
                            }
                        }
                    }
                }

                syncCommandQueue = updated;
                cancelHandle.Set();
            }
        }

        /// <summary>
        /// Thread loop
        /// </summary>
        private void SyncWork()
        {
            while (true)
            {
                IAppAction nextCommand = null;

                lock (locker)
                {
                    // An empty queue leaves nextCommand null, which sends the loop to the wait
                    // branch below.
                    if (syncCommandQueue.Count > 0)
                    {
                        nextCommand = syncCommandQueue.Dequeue();

                        if (nextCommand == null)
                        {
                            break;
                        }
                    }
                }

                if (nextCommand != null)
                {
                    // Runs outside the lock, so producers can keep enqueueing and clearing during
                    // a long action.
                    ExecuteCommand(nextCommand);
                }
                else
                {
                    // Waits first for any clear in progress, then for the next enqueue signal; if
                    // a signal was already set by an earlier enqueue, it passes straight through.
                    cancelHandle.WaitOne();
                    syncQueueWaitHandle.WaitOne();
                }
            }
        }

        /// <summary>
        /// Execute the given action command
        /// </summary>
        /// <param name="nextCommand"></param>
        private void ExecuteCommand(IAppAction nextCommand)
        {
            try
            {
                bool completedWithoutCancel = true;
                bool executeSuccess = true;

                // Actions that share a container form one batch. Once any of them marks the
                // container cancelled, the later ones are skipped but still reach the callback in
                // finally.
                if (nextCommand.Container != null)
                {
                    completedWithoutCancel = !nextCommand.Container.IsCancled;
                }

                if (completedWithoutCancel)
                {
                    // Agents not listed here do nothing; only the display agent's result counts
                    // toward success.
                    switch (nextCommand.Agent)
                    {
                        case ActionAgents.DATASET:
                            DatasetActionAgent.ExecuteDataSetCommand(nextCommand);
                            break;

                        case ActionAgents.LINK:
                            LinkActionAgent.ExecuteLinkCommand(nextCommand);
                            break;

                        case ActionAgents.METER:
                            MeterActionAgent.ExecuteMeterCommand(nextCommand);
                            break;

                        case ActionAgents.DISPLAYACTION:
                            executeSuccess = DisplayActionAgent.ExecuteDisplayCommand(nextCommand);
                            break;

                        case ActionAgents.SOURCE:
                            SourceActionAgent.ExecuteSourceCommand(nextCommand);
                            break;

                        case ActionAgents.WORKFLOW:
                            WorkflowActionAgent.ExecuteWorkflowCommand(nextCommand);
                            break;

                        case ActionAgents.OPTIONS:
                            OptionsActionAgent.ExecuteOptionsCommand(nextCommand);
                            break;

                        case ActionAgents.APPLICATION_SHELL:
                            ApplicationShellAgent.ExecuteApplicationShellCommand(nextCommand);
                            break;
                    }

                    // The flag only moves from false to true here, so a cancelled container stays
                    // cancelled.
                    if (nextCommand.Container != null && nextCommand.Container.IsCancled == false)
                    {
                        nextCommand.Container.IsCancled = !executeSuccess;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception drops every queued action, of all contexts, still running their
                // completion callbacks.
                lock (locker)
                {
                    if (syncCommandQueue != null)
                    {
                        while (syncCommandQueue.Count > 0)
                        {
                            IAppAction dropped = syncCommandQueue.Dequeue();

                            if (dropped != null && dropped.CompletedCallback != null)
                            {
                                dropped.CompletedCallback(null);
                            }
                        }
                    }
                }

                // Marks the batch cancelled, so later async actions that use this container are
                // skipped too.
                if (nextCommand != null && nextCommand.Container != null)
                {
                    nextCommand.Container.IsCancled = true;
                }

                // The wrapped exception is thrown inside the posted delegate, so it surfaces
                // wherever CalUISync runs that delegate rather than on this thread.
                CalUISync.Instance.DoPostAsync_(delegate
                {
                    throw new Exception("Error on app action execution", ex);
                });
            }
            finally
            {
                // Runs after success, skip or exception, with null as its argument; after a
                // failure it comes after the callbacks of the dropped actions.
                if (nextCommand.CompletedCallback != null)
                {
                    nextCommand.CompletedCallback(null);
                }
            }
        }
    }
}
