/*
 * Manages a report: an ordered list of pages, one of which is selected, plus page size and page
 * count properties. A new report gets one ReportPage. Restoring rebuilds each saved entry as a
 * DataHistory or a ReportPage according to its Type. InitProperties adds the page properties and
 * drops the run-type and pre/post-action properties from the report's property list. Selecting the
 * report, directly or through a child request, restores the windows of every page. Page add and
 * remove keep numbering, event hooks and selection consistent. GetSaveData marks its output as a
 * Report so it is restored as one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Cal.CalIO;
using System.Xml.Serialization;

namespace CalMAN_Workflow
{
    public class Report : LayoutReportBase
    {

        #region Private Data Members

        /// <summary>
        /// Typed as ReportPage, so only ReportPage children can ever be selected, even though
        /// restored children may be DataHistory objects.
        /// </summary>
        private ReportPage _SelectedHistory;

        #endregion

        #region Public Properties

        
     
        public PageSizeProperty PageSizeProp
        {
            get; private set;
        }

        public PageCountProperty PageCountProp
        {
            get; private set;
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor for a new report
        /// </summary>
        /// <param name="mainAppContext">CalMAN AppContext</param>
        /// <param name="parent">Parent of this Report (should be a ReportWorkflow)</param>
        public Report(AppContext mainAppContext, WorkflowComponent parent)
            : base(mainAppContext, parent)
        {
            // Nulls mean defaults with no restore. The properties must exist before the first page
            // is added and selected.
            InitProperties(null, null);
            AddNewReportPage();
            SelectedHistory = History[0];
        }

        /// <summary>
        /// Constructor for a Report restored from an XML document
        /// </summary>
        /// <param name="savedData">XML Data</param>
        /// <param name="mainAppContext">CalMAN AppContext</param>
        /// <param name="parent">Parent workflow component (should be a ReportWorkflow)</param>
        /// <param name="restoreType">Context in which the component is being restored</param>
        public Report(XML_Layout savedData, AppContext mainAppContext, WorkflowComponent parent, WorkflowSaveRestoreTypes restoreType, IWorkflowStatusSplash splash)
            : base(mainAppContext, parent, savedData)
        {

            // If savedData is null, no properties are set up and no pages are added, so the count
            // check below throws.
            if (savedData != null)
            {
                InitProperties(savedData.Properties, savedData);
                if (splash != null)
                { splash.Status = Localizer.LOC("INIT_LOADING_LAYOUT") + this.TitleProp.Title; }

                if (savedData.History != null)
                {
                    DataHistoryReportPageBase tmpHist;                    
                    foreach (XML_DataHistory sdHist in savedData.History)
                    {

                        // Entries typed DataHistory become DataHistory objects. Every other type
                        // becomes a ReportPage.
                        if (sdHist.Type == XML_DataHistoryType.DataHistory)
                        {
                            tmpHist = new DataHistory(sdHist, mainAppContext, this, restoreType);
                        }
                        else
                        {
                            tmpHist = new ReportPage(sdHist, mainAppContext, this, restoreType);
                            
                        }

                        AddChildComponentEvents(tmpHist);
                        _History.Add(tmpHist);
                    }
                }
            }

            if (this.History.Count == 0)
            {
                throw new Exception("Report did not contain any pages");
            }
            else
            {
                // If the first child is a DataHistory, the setter rejects it and no page is
                // selected.
                this.SelectedHistory = this.History[0];
            }
           
        }


        /// <summary>
        /// Creates both page properties, restores them from the saved list when one is given, and
        /// then runs base context setup. After that it adds the page properties and removes the
        /// run-type, pre-action and post-action properties from _Properties.
        /// </summary>
        private void InitProperties(List<ChildWindowSavedProperty> properties, XML_Layout savedData)
        {
            PageSizeProp = new PageSizeProperty();
            PageCountProp = new PageCountProperty(this);

            if (properties != null)
            {
                PageSizeProp.RestoreData(properties);
                PageCountProp.RestoreData(properties);
            }

            InitContextComponents(savedData);

            _Properties.Add(PageSizeProp);
            _Properties.Add(PageCountProp);
            _Properties.Remove(RunTypeProp);
            _Properties.Remove(PreActionProp);
            _Properties.Remove(PostActionProp);
        }

        #endregion


        #region General Methods

        /// <summary>
        /// Method used to prepare the object to be serialized as an xml element
        /// </summary>
        /// <returns>XML_Report with serializable information</returns>
        public override XML_Layout GetSaveData(WorkflowSaveRestoreTypes saveType)
        {
            XML_Layout sd = new XML_Layout();
            // The Report type makes a restore route this data back to a Report. Pages are saved in
            // list order.
            sd.Type = XML_LayoutType.Report;
            foreach (ReportPage rp in History)
            {
                sd.History.Add(rp.GetSaveData(saveType));
            }
            SaveBaseComponentData(sd);
            return sd;
        }


        /// <summary>
        /// Copies the report's run type to each page, although the run-type property is not in the
        /// report's own property list.
        /// </summary>
        protected override void UpdateChildRunType()
        {
            foreach (ReportPage rp in History)
            {
                rp.RunTypeProp.CurrentRunType = RunTypeProp.CurrentRunType;
            }
        }

        /// <summary>
        /// Same two-step rule as a layout. A disposed report ignores the call. A differing own lock
        /// is changed alone, and a matching one is pushed to every page.
        /// </summary>
        public override void SetChildLocks(bool newState)
        {
            if (this.disposedValue)
            {
                return;
            }

            if (this.LockPosProp.IsLocked != newState)
            {
                LockPosProp.IsLocked = newState;
            }
            else
            {
                foreach (ReportPage rp in History)
                {
                    rp.SetChildLocks(newState);
                }
            }
        }

        /// <summary>
        /// This method is called after all the child reports are reconstructed, and it finishes the
        /// restore work by connecting them up to the tools
        /// </summary>
        public override void DoPostRestoreWork(IWorkflowStatusSplash splash)
        {
            // Called after the whole tree is rebuilt. It reports progress, then lets each page
            // finish its own restore.
            if (splash != null)
            { splash.Status = Localizer.LOC("INIT_LOADING_WINDOWS") + " " + TitleProp.Title; }

            foreach (ReportPage rp in _History)
            {
                rp.DoPostRestoreWork(splash);
            }
        }

        /// <summary>
        /// Only ReportPage senders are handled. ActiveElement moves only on the original request,
        /// not on bubbled ones.
        /// </summary>
        public override void ChildSelectRequested(object sender, WorkflowChildSelectRequestEventArgs e)
        {
            ReportPage rp = sender as ReportPage;
            if (rp != null)
            {
                this.SelectedHistory = rp as ReportPage;
                base.InnerSelect();

                if (e.IsOriginalRequest)
                {
                    MainAppContext.ActiveElement = this.SelectedHistory;
                }
            }
        }



        /// <summary>
        /// Adds a new ReportDataHistory
        /// </summary>
        /// <returns>Returns the newly-added ReportDataHistory</returns> 
        public ReportPage AddNewReportPage()
        {
            ReportPage newReportPage;

            // Always a fresh page. Unlike histories in a layout, pages are not cloned from the
            // first one.
            newReportPage = new ReportPage(MainAppContext, this);

            // Same numbering as histories. For example, with "Page 1" and "Page 2" it starts at 3,
            // finds it unused, and names the page "Page 3".
            int histIndex = _History.Count;
            histIndex++;
            string title = Localizer.LOC("PAGE") + " " + histIndex.ToString();
            while (-1 != FindHistoryByName(title))
            {
                histIndex++;
                title = Localizer.LOC("PAGE") + " " + histIndex.ToString();
            }

            newReportPage.TitleProp.Title = title;

            newReportPage.RunTypeProp.CurrentRunType = this.RunTypeProp.CurrentRunType;
            AddChildComponentEvents(newReportPage);
            _History.Add(newReportPage);
            OnWorkflowReordred();
            return newReportPage;
        }


        /// <summary>
        /// Adds a new page from the XML_DataHistory, usually from a copy and paste
        /// </summary>
        /// <returns>Returns the newly-added page</returns>
        public ReportPage AddNewReportPage(XML_DataHistory saveData)
        {
            ReportPage newReportPage;

            // The title comes from the saved data unchanged, with no duplicate check. The page is
            // not selected.
            newReportPage = new ReportPage(saveData, MainAppContext, this, WorkflowSaveRestoreTypes.WorkflowCopyPate);
            AddChildComponentEvents(newReportPage);
            _History.Add(newReportPage);
            OnWorkflowReordred();
            // Post-restore work runs only after the page is hooked and in the list.
            newReportPage.DoPostRestoreWork(null);

            return newReportPage;
        }

        /// <summary>
        /// Removes a history from the report
        /// </summary>
        /// <param name="oldPage">ReportPage to remove</param>
        /// <returns>True if removed; False otherwise (e.g single page)</returns>
        public bool RemoveReportPage(ReportPage oldPage)
        {
            // A single remaining page is never removed. With more pages it returns true even if
            // oldPage was not found.
            if (_History.Count > 1)
            {
                int index = this.History.IndexOf(oldPage);
                bool ret = _History.Remove(oldPage);
                if (ret)
                {
                    // disposing is false here, so the base can do its non-dispose cleanup.
                    RemoveChildComponentEvents(oldPage, false);
                    if (oldPage == this.SelectedHistory)
                    {
                        // Picks the page now at the removed index, or the one before it when the
                        // last page was removed. For example, removing the selected second of two
                        // pages selects index 0.
                        if (index < History.Count)
                        {
                            this.SelectedHistory = History[index] as ReportPage;
                        }
                        else
                        {
                            this.SelectedHistory = History[index - 1] as ReportPage;
                        }
                    }
                    OnWorkflowReordred();
                    oldPage.Dispose();
                }

                // Re-selects the current page after any removal, including when the removed page
                // was not the selected one.
                SelectedHistory._Select();
                return true;
            }
            
            else
            {
                return false;
            }
            
        }


        /// <summary>
        /// Every page restores its windows after the base selection, not just the selected page.
        /// </summary>
        public override void _Select()
        {
            base._Select();
            RestoreWindows();
        }

        /// <summary>
        /// Covers selection that arrives through a child request, which calls InnerSelect instead
        /// of _Select.
        /// </summary>
        protected override void InnerSelect()
        {
            base.InnerSelect();
            RestoreWindows();
        }

        private void RestoreWindows()
        {
            foreach (DataHistoryReportPageBase rp in History)
            {
                rp.RestoreWindows();
            }
        }

        /// <summary>
        /// Gets or sets the current ReportDataHistory
        /// </summary>
        public override DataHistoryReportPageBase SelectedHistory
        {
            get
            {
                return this._SelectedHistory;
            }
            set
            {
                // changeVal becomes true only when the same page is set again, so PropertyChanged
                // is skipped only in that case. A null value or a page outside the list still
                // raises it while the selection stays the same.
                bool changeVal = false;
                ReportPage rp = value as ReportPage;
                if (rp != null && History.Contains(rp))
                {
                    if (rp != _SelectedHistory)
                    {
                        OnHotPathChanging(false);
                        _SelectedHistory = rp;
                        OnHotPathChanged(false);
                    }
                    else
                    { changeVal = true; }
                }
                if (!changeVal)
                {
                    OnPropertyChanged("SelectedHistory");
                }
            }
        }

        /// <summary>
        /// Gets if this is the active page
        /// </summary>
        public override bool Active
        {
            // True only when the parent is a ReportWorkflow whose ReportPages refers to this
            // report.
            get { return ((this.Parent is ReportWorkflow) && ((ReportWorkflow)this.Parent).ReportPages == this); }
        }

        #endregion

        /// <summary>
        /// Clears data for this layouts
        /// </summary>
        public override void ClearData()
        {            
            foreach (DataHistoryReportPageBase dh in this.History)
            {
                dh.ClearData();
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Unhooks and disposes every page, then clears the lists, the selection and the page count
        /// property before the base dispose runs.
        /// </summary>
        protected override void ManagedDispose()
        {
            foreach (DataHistoryReportPageBase rp in _History)
            {
                RemoveChildComponentEvents(rp, true);
                rp.Dispose();
            }
            this.History = null;
            _History = null;
            _SelectedHistory = null;
            PageCountProp = null;
            base.ManagedDispose();
        }

        /// <summary>
        /// Delegates to the selected page. This requires a selected page, which is missing if the
        /// first child was a DataHistory or after dispose.
        /// </summary>
        public override Cal.CalIO.CalContext GetSelectedContext()
        {
            return SelectedHistory.GetSelectedContext();
        }
        #endregion
    }
}
