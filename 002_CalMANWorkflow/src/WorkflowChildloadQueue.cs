/*
 * Restores the saved child windows of report pages, with a background worker taking queued pages
 * one at a time in queue order. QueueLoadItem adds pages under SyncRoot and signals the worker,
 * but nothing is processed until StartQueue or Dispose releases it. LoadPageNow restores one page
 * at once on the caller's thread: it strips that page from the queue and holds the idle worker
 * while it runs. The page being restored is published under restoreStateLocker, and
 * FreezeRestoreAndCheckState lets a caller hold that lock across calls. Dispose empties the queue,
 * wakes the worker and blocks until its loop has ended.
 */
using System.Collections.Generic;
using System;
namespace CalMAN_Workflow
{
    using System.Threading;

    public class WorkflowChildloadQueue : System.IDisposable
    {
        /// <summary>
        /// Several Set calls made before the worker waits collapse into one wake-up. That is
        /// enough, because the worker drains the queue until it is empty before it waits again.
        /// </summary>
        private readonly EventWaitHandle syncQueueWaitHandle = new AutoResetEvent(false);
        private Queue<DataHistoryReportPageBase> syncCommandQueue = new Queue<DataHistoryReportPageBase>();
        private Thread syncWorker;
        private bool _ItemRestoreInProgress = false;
        private ChildWindowSaved _ChildInRestore = null;
        private DataHistoryReportPageBase _PageInRestore = null;

        private readonly Object SyncRoot = new Object();

        public WorkflowChildloadQueue(string parentType)
        {
            this.syncWorker = new Thread(this.SyncWork);
            this.syncWorker.IsBackground = true;
            this.syncWorker.SetApartmentState(ApartmentState.MTA);
            this.syncWorker.Name =  parentType + " ChildLoadQueue";
            this.syncWorker.Start();
        }

        /// <summary>
        /// Starts signalled. LoadPageNow and Dispose reset it so an idle worker stops at its first
        /// wait; a worker already inside RestoreItem is not stopped by it.
        /// </summary>
        private ManualResetEvent cancelHandle = new ManualResetEvent(true);

        private ManualResetEvent startHandle = new ManualResetEvent(false);

        private ManualResetEvent disposeHandle = new ManualResetEvent(false);

        /// <summary>
        /// Guards _ItemRestoreInProgress and _PageInRestore. It is taken inside the page's
        /// ChildsToRestore lock in RestoreItem, and before SyncRoot in Dispose.
        /// </summary>
        private object restoreStateLocker = new object();

        /// <summary>
        /// Lets the background thread start processing the queue
        /// </summary>
        public void StartQueue()
        {
            startHandle.Set();
        }

        /// <summary>
        /// Add a command to the queue
        /// </summary>
        public void QueueLoadItem(DataHistoryReportPageBase newCommand)
        {
            lock (this.SyncRoot)
            {
                this.syncCommandQueue.Enqueue(newCommand);
            }
            // The event stays set until a wait consumes it. An item added after the worker found
            // the queue empty, but before the worker waits, still wakes it.
            this.syncQueueWaitHandle.Set();
        }


        /// <summary>
        /// Worker loop. Nothing is processed until StartQueue or Dispose sets startHandle. A null
        /// item in the queue ends the loop at once.
        /// </summary>
        private void SyncWork()
        {
            startHandle.WaitOne();

            // Read without the lock. Dispose nulls the queue before waking the worker, so after
            // waking the worker falls out of the loop here.
            while (syncCommandQueue != null)
            {
                DataHistoryReportPageBase newCommand = null;
                lock (this.SyncRoot)
                {
                    if (this.syncCommandQueue != null && this.syncCommandQueue.Count > 0)
                    {
                        newCommand = this.syncCommandQueue.Dequeue();
                        if (newCommand == null)
                        {
                            break;
                        }
                    }
                }

                if (newCommand != null)
                {
                    RestoreItem(newCommand);
                }
                else
                {
                    // Idle path: first wait out any LoadPageNow in progress, then sleep until
                    // QueueLoadItem or Dispose signals.
                    cancelHandle.WaitOne();
                    syncQueueWaitHandle.WaitOne();
                }
            }
            disposeHandle.Set();
        }

        public void LoadPageNow(DataHistoryReportPageBase pageToLoad)
        {
            lock (this.SyncRoot)
            {
                cancelHandle.Reset();
                var tmpQueue = new Queue<DataHistoryReportPageBase>();

                // Rebuilds the queue without pageToLoad, so that page is not restored twice, and
                // without null entries. Example: a queue of A, B, null, A with pageToLoad A
                // becomes just B.
                for (var cnt = this.syncCommandQueue.Count; cnt > 0; cnt--)
                {
                    var item = this.syncCommandQueue.Dequeue();
                    if (item != null && item != pageToLoad)
                    {
                        tmpQueue.Enqueue(item);
                    }
                }

                this.syncCommandQueue = tmpQueue;
            }
            // Runs after SyncRoot is released, so the lock order restoreStateLocker then SyncRoot
            // is kept.
            RestoreItem(pageToLoad);
            lock (this.SyncRoot)
            {
                if (!this.disposedValue)
                {
                    cancelHandle.Set();
                }
            }
        }
        


        /// <summary>
        /// Restores the queued child windows of a page
        /// </summary>
        private void RestoreItem(DataHistoryReportPageBase page)
        {
            try {
                if (page.ChildsToRestore != null && !this.disposedValue)
                {
                    lock (page.ChildsToRestore)
                    {
                        // Checked again after taking the list's lock, because Dispose may have run
                        // while this thread waited for it.
                        if (page.ChildsToRestore != null && !this.disposedValue)
                        {
                            var tmpArray = new ChildWindowSaved[0];
                            lock (restoreStateLocker)
                            {
                                // Init, copy and clear happen under restoreStateLocker, so a
                                // frozen caller sees either no page or this page with its children
                                // already taken. A page with an empty list still gets DoLocalInit
                                // and QueuedItemRestored, then an empty AddChartsRange.
                                page.DoLocalInit();
                                if (page.ChildsToRestore.Count > 0)
                                {
                                    tmpArray = page.ChildsToRestore.ToArray();
                                    _ItemRestoreInProgress = true;
                                    _PageInRestore = page;
                                }

                                page.ChildsToRestore.Clear();
                                page.QueuedItemRestored();
                            }
                            // Runs outside restoreStateLocker, so charts are added even while a
                            // caller is frozen. It is still inside the ChildsToRestore lock, so a
                            // second restore of the same page waits here and then finds the list
                            // empty.
                            page.AddChartsRange(tmpArray);
                            lock (restoreStateLocker)
                            {
                                if (_PageInRestore == page)
                                {
                                    _ItemRestoreInProgress = false;
                                    _PageInRestore = null;
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                throw;
            }
        }

        public bool ItemRestoreInProgress
        {
            get { return _ItemRestoreInProgress; }
        }

        /// <summary>
        /// Returns with restoreStateLocker held, so the reported page cannot change until
        /// ThawRestore. Both calls must come from the same thread, since Monitor.Exit fails on a
        /// thread that does not own the lock. Restores stop at their next state update meanwhile,
        /// and so does Dispose.
        /// </summary>
        public void FreezeRestoreAndCheckState(out DataHistoryReportPageBase currentPage, out ChildWindowSaved loadItem)
        {
            Monitor.Enter(restoreStateLocker);
            currentPage = _PageInRestore;
            loadItem = _ChildInRestore;
        }

        public void ThawRestore()
        {
            Monitor.Exit(restoreStateLocker);
        }

        #region IDisposable Support

        protected bool disposedValue = false; // To detect redundant calls

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            bool waitForWorker = false;
            lock (this.restoreStateLocker)
            {
                lock (this.SyncRoot)
                {
                    cancelHandle.Reset();
                    if (!this.disposedValue)
                    {
                        this.disposedValue = true;
                        if (this.syncCommandQueue != null)
                        {
                            this.syncCommandQueue.Clear();
                            this.syncCommandQueue = null;
                        }

                        if (disposing)
                        {
                            // Sets every wait the worker might be blocked on, including
                            // startHandle when StartQueue was never called. On the finalizer path
                            // none of the handles is signalled or freed.
                            syncQueueWaitHandle.Set();
                            startHandle.Set();
                            cancelHandle.Set();
                            waitForWorker = true;
                        }
                    }
                }
            }
            if (waitForWorker)
            {
                disposeHandle.WaitOne();
                cancelHandle.Dispose();
                startHandle.Dispose();
                syncQueueWaitHandle.Dispose();
                disposeHandle.Dispose();
            }
        }

        ~WorkflowChildloadQueue()
        {
            Dispose(false);
        }

        #endregion
    }

}
