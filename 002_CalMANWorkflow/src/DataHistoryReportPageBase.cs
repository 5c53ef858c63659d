/*
 * Keeps the chart windows of one report page in a layout and restores them from saved
 * descriptions. Windows are built through ChildWindowFactory and held in a backing collection that
 * callers see only as a read-only view. Restoring saved windows is deferred to the parent
 * workflow's RestoreQueue, and selecting the page asks that queue to load it at once. Adding and
 * removing single windows take a shared lock, and the page's lock state is passed down to its
 * windows.
 */
using Cal.CalIO;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;


namespace CalMAN_Workflow
{
    /// <summary>
    /// This represents a layout item that has reports on it.
    /// This is used for the "Layouts"
    /// </summary>
    public abstract class DataHistoryReportPageBase : WorkflowComponent
    {
        #region properties

        /// <summary>
        /// Added to the inherited _Properties list during construction, so it is saved along with
        /// the other property objects by SaveBaseComponentData.
        /// </summary>
        public LayoutItemsProperty LayoutItemsProp { get; private set; }

        protected string _PathString;

        public abstract IContextInfo calContext { get; }

        /// <summary>
        /// This is populated on "restore" and then the restore operation is "Queued" this allows us to background the ReportPage loading if we have
        /// more then one reportpage.
        /// </summary>
        internal Queue<ChildWindowSaved> ChildsToRestore { get { return _ChildsToRestore; } }
        /// <summary>
        /// Saved windows that are still waiting to be built; ItemsToRestoreCount reports its size.
        /// </summary>
        private Queue<ChildWindowSaved> _ChildsToRestore = new Queue<ChildWindowSaved>();

        /// <summary>
        /// Guards the single-window add and remove paths against concurrent changes to
        /// _ChildWindows.
        /// </summary>
        protected object ChildWindowAddRemoveLocker = new object();

        protected ObservableRangeCollection<ChildWindow> _ChildWindows = new ObservableRangeCollection<ChildWindow>();
        /// <summary>
        /// Wraps _ChildWindows, so changes made through the protected collection show up here.
        /// </summary>
        public ReadOnlyObservableCollection<ChildWindow> ChildWindows { get; protected set; }
        #endregion

        public DataHistoryReportPageBase(AppContext mainAppContext, WorkflowComponent parent)
            : base(mainAppContext, parent, null)
        {
            InitChildWindowCollection();
        }
        public DataHistoryReportPageBase(AppContext mainAppContext, WorkflowComponent parent, XML_DataHistory saveData)
            : base(mainAppContext, parent, saveData)
        {
            InitChildWindowCollection();
        }
        /// <summary>
        /// Both constructors call this, so every page gets its read-only view and its layout-items
        /// property.
        /// </summary>
        private void InitChildWindowCollection()
        {
            ChildWindows = new ReadOnlyObservableCollection<ChildWindow>(_ChildWindows);
            LayoutItemsProp = new LayoutItemsProperty(this, MainAppContext);
            _Properties.Add(LayoutItemsProp);
        }
        /// <summary>
        /// Removes the current child window from the current report, and disposes the window
        /// </summary>
        public virtual bool RemoveChildWindow(ChildWindow oldWindow)
        {
            bool returnValue = false;
            lock (ChildWindowAddRemoveLocker)
            {
                // Returns false and leaves the window untouched when it is not in this page.
                if (_ChildWindows.Contains(oldWindow)) 
                {
                    if (_ChildWindows.Remove(oldWindow)) 
                    {
                        // The handler is detached before Dispose so that a disposed window no
                        // longer calls back into this page.
                        oldWindow.PropertyChanged -= ChildWindowPropertyChanged;
                        returnValue = true;
                        oldWindow.Dispose();
                        OnPropertyChanged("ChildWindows");
                    }
                }
            }
            return returnValue;
        }

        #region Queue Stuff
        public int ItemsToRestoreCount { get { return ChildsToRestore.Count; } }
        /// <summary>
        /// Only raises a change notification so bound views re-read ItemsToRestoreCount; it does
        /// not dequeue anything itself.
        /// </summary>
        internal void QueuedItemRestored()
        {
            OnPropertyChanged("ItemsToRestoreCount");
        }
        #endregion
        /// <summary>
        /// This adds a new chart / window - and activates it depending on the "activate" flag
        /// </summary>
        public virtual ChildWindow AddNewChart(ChildWindowSaved cws, bool activate)
        {
            // The factory may return null, and in that case nothing is added and null is returned
            // to the caller.
            ChildWindow winToRestore = ChildWindowFactory.RestoreChildWindowSaved(cws, this, MainAppContext);
            if (winToRestore != null)
            {
                lock (ChildWindowAddRemoveLocker)
                {
                    _ChildWindows.Add(winToRestore);  
                }
                // Subscribed outside the lock; it is unsubscribed again in RemoveChildWindow.
                winToRestore.PropertyChanged += ChildWindowPropertyChanged;
                if (activate)
                {
                    winToRestore.Activate();
                }
                else
                {
                    winToRestore.Deactivate();
                }
            }
            return winToRestore;
        }
       
        /// <summary>
        /// This adds a range of new charts / windows but does not activate them
        /// </summary>
        public virtual void AddChartsRange(IEnumerable<ChildWindowSaved> windowsToRestore)
        {
            // Collects the restored windows first so the collection receives them in a single
            // AddRange call; saved entries that produce null are skipped.
            ChildWindow winToRestore;
            List<ChildWindow> restoredWindows = new List<ChildWindow>();
            foreach (ChildWindowSaved saved in windowsToRestore)
            {
                winToRestore = ChildWindowFactory.RestoreChildWindowSaved(saved, this, MainAppContext);
                if (winToRestore != null)
                {
                    restoredWindows.Add(winToRestore);
                }
            }
            
            // Unlike AddNewChart, this path takes no lock, does not attach
            // ChildWindowPropertyChanged and neither activates nor deactivates the windows.
            _ChildWindows.AddRange(restoredWindows);            
        }
        public virtual void DoLocalInit()
        {

        }

        public DataHistoryReportPageBase SelfRef
        {
            get
            {
                return this;
            }
        }


        /// <summary>
        /// True only when the parent is a LayoutReportBase whose SelectedHistory is this page; any
        /// other parent type gives false.
        /// </summary>
        public override bool Active
        {
            get
            {
                LayoutReportBase layout = Parent as LayoutReportBase;
                return layout != null && layout.SelectedHistory == this;
            }
        }


        /// <summary>
        /// Forces an immediate load of any pending windows rather than waiting for the queue.
        /// </summary>
        public void RestoreWindows()
        {
            DoPostRestoreWorkInvoke(true, false);
        }

        /// <summary>
        /// DoPostRestoreWork
        /// Post Restore Work actually restores the "Plots" these are the "subsets of windows" in the report, not as important as restoring stuff the parent
        /// Needs to get up and visible first.
        /// </summary>
        public override void DoPostRestoreWork(IWorkflowStatusSplash splash)
        {
            if (ChildsToRestore != null)
            {
                if (ParentWorkflow != null)
                {
                    // Defers the load so the parent can become visible first; the queue later
                    // decides when this page is loaded.
                    ParentWorkflow.RestoreQueue.QueueLoadItem(this);
                }
                else
                {
                    DoPostRestoreWorkInvoke(false, false);
                }
            }
        }

        protected virtual void DoPostRestoreWorkInvoke(bool BuildSynchronously, bool PrintMode)
        {
            // The count is checked again inside restoreListLocker so that two callers racing here
            // do not both load the page.
            if ((ChildsToRestore != null) && (ChildsToRestore.Count > 0))
            {
                lock (restoreListLocker)
                {
                    if ((ChildsToRestore != null) && (ChildsToRestore.Count > 0))
                    {
                        ActualRestoreChildWidnowsSync(PrintMode);
                    }
                }
            }
        }
        private void ActualRestoreChildWidnowsSync(bool PrintMode)
        {
            // Loading is delegated entirely to the RestoreQueue; without a parent workflow nothing
            // is restored.
            if (ParentWorkflow != null)
            {
                ParentWorkflow.RestoreQueue.LoadPageNow(this);
            }
        }

        private void ActualRestoreChildWidnowsAsync(bool PrintMode, List<ChildWindowSaved> savedData)
        {
            
        }

        public override void _Select()
        {
            // Pending windows are loaded before base._Select raises SelectRequested, so listeners
            // see a populated page.
            ParentWorkflow.RestoreQueue.LoadPageNow(this);
            base._Select();
        }
        protected override void InnerSelect()
        {
            ParentWorkflow.RestoreQueue.LoadPageNow(this);
            base.InnerSelect();
        }

        protected void ChildWindowPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }


       
        #region Menue Updates

        /// <summary>
        /// Updates the run type for any child elements that have a specific type - there are none for this type
        /// </summary>
        protected override void UpdateChildRunType()
        {
        }
        /// <summary>
        /// Calls that arrive after Dispose are ignored.
        /// </summary>
        public override void SetChildLocks(bool newState)
        {
            if (disposedValue)
            {
                return;
            }

            // When the page's own lock differs from newState, only that flag is changed here. The
            // base class handles an "IsLocked" change by calling SetChildLocks again, and on that
            // call the states match, so the else branch pushes the value to each window.
            if (LockPosProp.IsLocked != newState)
            {
                LockPosProp.IsLocked = newState;
            }
            else
            {
                foreach (ChildWindow child in ChildWindows)
                {
                    child.BaseProps.IsLocked = newState;
                }
            }
        }

        #endregion
        #region Misc Stuff

        public string PathString
        {
            get { return _PathString; }
            // The notification is raised only when the value actually changes.
            protected set
            {
                if(_PathString != value)
                {
                     _PathString = value;
                     OnPropertyChanged("PathString");
                }
            }
        }

        private object restoreListLocker = new object();
        #endregion

        /// <summary>
        /// Returns -1 when the parent is not a LayoutReportBase; otherwise it returns the page's
        /// position in that layout's History.
        /// </summary>
        public int GetLayoutIndex()
        {
            LayoutReportBase layout = Parent as LayoutReportBase;
            if (layout != null)
            {
                return layout.History.IndexOf(this);
            }
            return -1;
        }

        public override void ChildSelectRequested(object sender, WorkflowChildSelectRequestEventArgs e)
        {
        }
    }


}
