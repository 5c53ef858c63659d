/*
 * Report-type workflow that holds a Report page set together with the report's file location. The
 * short constructor builds a new untitled report from an in-memory empty template. The long
 * constructor rebuilds a saved report from XML, including version, window-size and image data.
 * Both constructors run CreateReportPages, DoPostRestoreWork and AddNamedImages, and subscribe to
 * the static company-logo event, which WorkflowBaseManagedDispose detaches again. GetSaveData and
 * GetReportPageSaveData produce the same XML shape through InitSaveData, either for all pages or
 * for a single page.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Cal.CalIO;

namespace CalMAN_Workflow
{
    public class ReportWorkflow : WorkflowBase
    {
        public Report ReportPages { get; private set; }

        public string ReportPath { get; private set; }

        public string ReportFileName { get; private set; }

        /// <summary>
        /// the path to the savedeReport file. Null for new reports
        /// </summary>
        public string OriginalReportFullPath { get; private set; }

        /// <summary>
        /// Creates an empty report workflow
        /// </summary>
        public ReportWorkflow(AppContext mainAppContext) : base(mainAppContext, null, null)
        {
            ReportPath = MainAppContext.WFLoadSave.ReportPath;
            // Replaced by the Report that CreateReportPages builds from the empty template on the
            // next lines.
            ReportPages = new Report(mainAppContext, this);
            XML_ReportWorkflow emptyReport = GetEmptyReportWorkflow(MainAppContext);
            CreateReportPages(emptyReport, WorkflowSaveRestoreTypes.WorkflowOnly, null);
            AddNamedImages(WorkflowSaveRestoreTypes.WorkflowOnly);
            DoPostRestoreWork(null);
            // The title is set before the Title handler is attached, so ResetSaveInfo is called
            // explicitly to make ReportFileName match it.
            TitleProp.Title = Localizer.LOC("UNTITLED") + " " + Localizer.LOC("REPORT");
            TitleProp.PropertyChanged += TitleProp_PropertyChanged;
            ResetSaveInfo();
            RestoreQueue.StartQueue();
            ReportSourcesManager.CompanyLogoUpdated += ReportSourcesManager_CompanyLogoUpdated;
        }

        /// <summary>
        /// GUID assigned to every report made from GetEmptyReportWorkflow.
        /// </summary>
        static public readonly string UserReportGUID = "49224B0C-4505-488A-95FD-9E3E010D05D9";

        /// <summary>
        /// Runs for every live report workflow whenever ReportSourcesManager raises the static
        /// event. It copies the logo bytes of the application's current workflow into this
        /// workflow's own company logo.
        /// </summary>
        void ReportSourcesManager_CompanyLogoUpdated(object sender, EventArgs e)
        {
            NamedImages.COMPANY_LOGO.CurrentImageData = MainAppContext.CurrentWorkflow.NamedImages.COMPANY_LOGO.CurrentImageData;
        }

        public ReportWorkflow(AppContext mainAppContext, FileInfo restoredPath, XML_ReportWorkflow saveData, WorkflowSaveRestoreTypes restoreType, IWorkflowStatusSplash splash) : base(mainAppContext, null, saveData)
        {
            // Runs after the base constructor, so the saved IsCustom value replaces whatever
            // restoring HasEnteredDesignMode set there.
            IsCustom = saveData.IsCustom;
            Description = saveData.Description;
            OriginalReportFullPath = restoredPath.FullName;
            TitleProp.PropertyChanged += TitleProp_PropertyChanged;
            SetSavedPath(restoredPath);

            WorkflowVersionInternal = saveData.WorkflowVersion;

            // Version(string) throws if the saved string is null or not a valid version, and that
            // aborts the whole restore.
            RestoredUIVersion = new Version(saveData.UIVersion);
            RestoredIOVersion = new Version(saveData.IOVersion);
            RestoredDLLVersion = saveData.DLLVersion;
            OriginalWindowWidth = saveData.OriginalWindowWidth;
            OriginalWindowHeight = saveData.OriginalWindowHeight;
            GUID = saveData.GUID;

            if (splash != null)
            {
                splash.Status = Localizer.LOC("INIT_LOAD_IMAGES");
            }
            if (saveData.WorkflowImages != null)
            {
                // A saved image that comes back null, or that is already in the list, ends the
                // restore with an exception instead of being skipped.
                foreach (XML_WorkflowImage savedImage in saveData.WorkflowImages)
                {
                    WorkflowImage newImage = _NamedImages.CreateWorkflowImage(savedImage);
                    if (newImage != null && !_WorkflowImages.Contains(newImage))
                    {
                        _WorkflowImages.Add(newImage);
                    }
                    else
                    {
                        throw new Exception("saved iamge is null");
                    }
                }
            }
            CreateReportPages(saveData, restoreType, splash);
            DoPostRestoreWork(splash);
            AddNamedImages(restoreType);
            ReportSourcesManager.CompanyLogoUpdated += ReportSourcesManager_CompanyLogoUpdated;


            // Windows are restored only after pages, post-restore work and named images are all in
            // place.
            foreach (DataHistoryReportPageBase reportpage in ReportPages.History)
            {
                reportpage.RestoreWindows();
            }
        }

        /// <summary>
        /// Any failure while building the Report is rethrown before InitContextComponents runs, so
        /// LoadComplete stays false for a failed load.
        /// </summary>
        private void CreateReportPages(XML_ReportWorkflow saveData, WorkflowSaveRestoreTypes restoreType, IWorkflowStatusSplash splash)
        {
            Exception ex = null;
            try
            {
                ReportPages = new Report(saveData.ReportPages, MainAppContext, this, restoreType, splash);
            }
            catch (Exception exception)
            {
                ex = exception;
            }

            if (ex != null)
            {
                throw ex;
            }

            InitContextComponents(saveData);
            LoadComplete = true;
        }

        public override void DoPostRestoreWork(IWorkflowStatusSplash splash)
        {
            ReportPages.DoPostRestoreWork(splash);
        }

        /// <summary>
        /// Header, versions and images come from InitSaveData; only the page layout depends on
        /// saveType.
        /// </summary>
        public XML_ReportWorkflow GetSaveData(WorkflowSaveRestoreTypes saveType)
        {
            XML_ReportWorkflow XMLData = InitSaveData();
            XMLData.ReportPages = ReportPages.GetSaveData(saveType);
            return XMLData;
        }

        //Used by the multiquery
        public XML_ReportWorkflow GetReportPageSaveData(ReportPage reportPageToSave)
        {
            // Produces a one-page report: the header is the full workflow's, including every
            // workflow image, but the layout holds only the given page saved as WorkflowOnly.
            XML_ReportWorkflow XMLData = InitSaveData();
            XML_Layout Data = new XML_Layout();
            Data.History = new List<XML_DataHistory>()
            { reportPageToSave.GetSaveData(WorkflowSaveRestoreTypes.WorkflowOnly)};
            
            XMLData.ReportPages = Data;
            return XMLData;
        }

        /// <summary>
        /// SaveTime is stamped at the moment of saving, and images are written in their current
        /// collection order.
        /// </summary>
        private XML_ReportWorkflow InitSaveData()
        {
            XML_ReportWorkflow XMLData = new XML_ReportWorkflow();
            XMLData.GUID = GUID;
            XMLData.UIVersion = MainAppContext.UIVersion.ToString();
            XMLData.IOVersion = MainAppContext.IOVersion.ToString();
            XMLData.DLLVersion = MainAppContext.DLLVersion;
            XMLData.WorkflowVersion = WorkflowVersionInternal;
            XMLData.OriginalWindowHeight = OriginalWindowHeight;
            XMLData.OriginalWindowWidth = OriginalWindowWidth;
            XMLData.Description = Description;
            XMLData.HasEnteredDesignMode = HasEnteredDesignMode;
            List<XML_WorkflowImage> savedWorkflowImages = new List<XML_WorkflowImage>();
            foreach (WorkflowImage image in WorkflowImages)
            {
                savedWorkflowImages.Add(image.GetSaveData());
            }
            XMLData.WorkflowImages = savedWorkflowImages.ToArray();
            XMLData.SaveTime = DateTime.Now;
            // Lets the base component add its own saved state to the same object.
            SaveBaseComponentData(XMLData);
            return XMLData;
        }

        /// <summary>
        /// Images go in first through AddImagesInIndexedOrder, which skips IDs already present and
        /// throws on images without an ID. Only History[0] is added as a page, so later entries are
        /// ignored and an empty History throws.
        /// </summary>
        public void AddReportPage(XML_ReportWorkflow reportPageData)
        {
            if (reportPageData.WorkflowImages != null)
            {
                AddImagesInIndexedOrder(reportPageData.WorkflowImages);
            }
            ReportPages.AddNewReportPage(reportPageData.ReportPages.History[0]);
        }

        public static XML_ReportWorkflow GetEmptyReportWorkflow(AppContext MainAppContext)
        {
            var rw = new XML_ReportWorkflow();
            rw.GUID = UserReportGUID;
            rw.UIVersion = MainAppContext.UIVersion.ToString();
            rw.IOVersion = MainAppContext.IOVersion.ToString();
            rw.DLLVersion = MainAppContext.DLLVersion;
            rw.OriginalWindowWidth = Convert.ToDouble(Localizer.GetBrandKey("CanvasWidth"));
            rw.OriginalWindowHeight = Convert.ToDouble(Localizer.GetBrandKey("CanvasHeight"));
            rw.Title = Localizer.LOC("UNTITLED");
            rw.Properties = new List<ChildWindowSavedProperty>();
            rw.GlobalOptions = null;
            rw.ReportPages = new XML_Layout();
            rw.ReportPages.Type = XML_LayoutType.Report;
            rw.ReportPages.History = new List<XML_DataHistory>();
            rw.ReportPages.History.Add(new XML_DataHistory());
            // The one starting page gets the localized report word plus " 1", for example "Report
            // 1".
            rw.ReportPages.History[0].Title = Localizer.LOC("REPORT") + " " + 1;
            rw.ReportPages.History[0].Type = XML_DataHistoryType.ReportPage;
            rw.ReportPages.History[0].LayoutItems = new List<ChildWindowSaved>();
            rw.ReportPages.History[0].saveData = new XML_ContextData();
            return rw;
        }

        /// <summary>
        /// Called whenever the title changes: the file name follows the title and the folder goes
        /// back to the application's default report path.
        /// </summary>
        protected override void ResetSaveInfo()
        {
            ReportPath = MainAppContext.WFLoadSave.ReportPath;
            ReportFileName = TitleProp.Title;
        }

        /// <summary>
        /// For "C:\Reports\Q3.rpt" this gives ReportPath "C:\Reports" and ReportFileName "Q3". The
        /// title takes the file name only when it is still untitled or empty.
        /// </summary>
        public override void SetSavedPath(FileInfo filePath)
        {
            ReportPath = filePath.DirectoryName;
            ReportFileName = filePath.Name.Replace(filePath.Extension, "");
            OnPropertyChanged("ReportPath");
            if (TitleProp.Title == Localizer.LOC("UNTITLED") || String.IsNullOrEmpty(TitleProp.Title))
            {
                TitleProp.Title = ReportFileName;
            }

        }

        /// <summary>
        /// After disposal ReportPages is null, so the call is skipped rather than allowed to throw.
        /// </summary>
        public override void SetChildLocks(bool newState)
        {
            if (disposedValue)
            {
                return;
            }
            ReportPages.SetChildLocks(newState);
        }

        public override void ClearData()
        {
            ReportPages.ClearData();
        }

        #region IWorkflow Members

        /// <summary>
        /// Report workflows take no action on child select requests.
        /// </summary>
        public override void ChildSelectRequested(object sender, WorkflowChildSelectRequestEventArgs e)
        {
        }

        public override bool Active { get { return !disposedValue; } }


        /// <summary>
        /// Keeps the page set's run type equal to the workflow's own.
        /// </summary>
        protected override void UpdateChildRunType()
        {
            ReportPages.RunTypeProp.CurrentRunType = RunTypeProp.CurrentRunType;
        }
        #endregion

        /// <summary>
        /// The static event is detached first; otherwise the event would keep this disposed
        /// workflow alive and keep calling its handler. Runs after the base ManagedDispose steps in
        /// WorkflowBase.
        /// </summary>
        protected override void WorkflowBaseManagedDispose()
        {
            ReportSourcesManager.CompanyLogoUpdated -= ReportSourcesManager_CompanyLogoUpdated;
            _NamedImages = null;

            if (ReportPages != null)
            {
                ReportPages.Dispose();
            }
            _WorkflowImages = null;
            _NamedImages = null;
            ReportPages = null;
            base.WorkflowBaseManagedDispose();
        }

        public override CalContext GetSelectedContext()
        {
            return ReportPages.GetSelectedContext();
        }
    }
}
