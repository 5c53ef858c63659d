/*
 * Implements one page of a report in the workflow, wiring a report-source property, the parent
 * report's page size and a page-count property into the page's property list. It can be created
 * new or restored from XML_DataHistory; on restore the saved layout items are queued in
 * ChildsToRestore and the saved property values are applied later in DoPostRestoreWork.
 * GetSaveData writes the page back as history, and calContext reads the data of the current report
 * source, with a change of source relayed as a change of calContext.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.ComponentModel;

using Cal.CalIO;

namespace CalMAN_Workflow
{
    public class ReportPage : DataHistoryReportPageBase
    {
        /// <summary>
        /// Kept from the restore constructor until DoPostRestoreWork applies its saved properties;
        /// null for a new page.
        /// </summary>
        private XML_DataHistory
            restoreInfo;

        public ReportSourceProperty
            ReportSourceProp { get; private set; }

        #region New Plan Building
        public ReportPage(AppContext mainAppContext, WorkflowComponent parent) : base(mainAppContext, parent)
        {
            InitProperties(parent,null);
        }
        
        //restore
        public ReportPage(XML_DataHistory history, AppContext mainAppContext, WorkflowComponent parent, WorkflowSaveRestoreTypes restoreType) 
            : base(mainAppContext, parent, history)
        {
            InitProperties(parent, history);
            // InitProperties runs first so the properties exist; the queue is locked while the
            // saved layout items are added in their saved order.
            lock (ChildsToRestore)
            {
                history.LayoutItems.ForEach(item => ChildsToRestore.Enqueue(item));
            }
            
        }

        private void InitProperties(WorkflowComponent parent, XML_DataHistory history)
        {
            //get restore info;
            restoreInfo = history;

            //find report parent
            WorkflowComponent report = parent;
            while (report.Parent != null)
            {
                report = report.Parent;
            }
            // Created before InitContextComponents and added to _Properties after it; its change
            // event is hooked here so a new source reaches listeners of calContext.
            ReportSourceProp = new ReportSourceProperty(MainAppContext);
            ReportSourceProp.PropertyChanged += new PropertyChangedEventHandler(ReportSourceProp_PropertyChanged);

            // Both page properties read through Parent as Report; with another parent type the
            // cast gives null.
            PageCountProp = new PageCountProperty(Parent as Report);

            InitContextComponents(history);

            _Properties.Add(ReportSourceProp);
            _Properties.Add(PageSizeProp);
            _Properties.Add(PageCountProp);
            //remove by default
            _Properties.Remove(RunTypeProp);
            _Properties.Remove(PreActionProp);
            _Properties.Remove(PostActionProp);
        }

        void ReportSourceProp_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // calContext is derived from CurrentReportSource, so a change of source is reported as
            // a change of calContext; other property names are ignored.
            if(e.PropertyName == "CurrentReportSource")
                OnPropertyChanged("calContext");
        }

        public XML_DataHistory GetSaveData(WorkflowSaveRestoreTypes saveType)
        {
            XML_DataHistory info = new XML_DataHistory();
            info.Type = XML_DataHistoryType.ReportPage;

            // Each child window contributes one layout item, in window order, which is the order
            // the restore constructor queues them again.
            foreach (ChildWindow child in _ChildWindows)
            {
                info.LayoutItems.Add(child.GetXMLData());
            }

            SaveBaseComponentData(info);

            return info;
        }

        public override void DoPostRestoreWork(IWorkflowStatusSplash splash)
        {

            if (restoreInfo != null)
            {
                // Saved values are applied only when the page came from history; both properties
                // read from the same saved property list.
                ReportSourceProp.RestoreData(restoreInfo.Properties);
                
                PageSizeProp.RestoreData(restoreInfo.Properties);
            }
            base.DoPostRestoreWork(splash);
        }

        protected override void DoPostRestoreWorkInvoke(bool BuildSynchronously, bool PrintMode)
        {
            // Passes true for PrintMode whatever the caller asked, while keeping
            // BuildSynchronously.
            base.DoPostRestoreWorkInvoke(BuildSynchronously, true);
        }
        #endregion

        public PageSizeProperty
            PageSizeProp
        {
            get
            {
                
                return (Parent as Report).PageSizeProp;
            }
        }


        public PageCountProperty PageCountProp { get; private set; }
        public override IContextInfo calContext
        {
            get 
            {
                
                // Re-read on each access, so it follows whichever report source is current.
                return ReportSourceProp.CurrentReportSource.ReportData;
            }
        }

        public override void ClearData()
        {
            calContext.ClearData();
        }

        protected override void ManagedDispose()
        {
            // Children are taken as an array and the collections nulled under
            // ChildWindowAddRemoveLocker; they are then unhooked and disposed after the lock is
            // released, so no Dispose call runs while the lock is held.
            ChildWindow[] children = null;
            lock (ChildWindowAddRemoveLocker)
            {
                children = ChildWindows.ToArray();
                _ChildWindows = null;
                ChildWindows = null;
                ChildsToRestore.Clear();
            }
            foreach (ChildWindow win in children)
            {
                win.PropertyChanged -= ChildWindowPropertyChanged;
                win.Dispose();
            }

            ReportSourceProp = null;

            base.ManagedDispose();
        }

        #region Remove Action Methods that don't apply
        public override Cal.CalIO.CalContext GetSelectedContext()
        {
            // Always returns null for this page.
            return null;
        }
        #endregion
    }
}
