/*
 * Defines the top-level workflow that owns an ordered list of layout categories, a report-sources
 * manager, master colorspace options, named workflow images and user fields. A workflow is built
 * either empty, from an XML skeleton made by GetEmptyWorkflow_XML, or from saved XML. In both
 * cases the categories are built, named images are added, post-restore work is run and properties
 * are wired, though the two constructors do these steps in a different order. Saving reverses
 * this: SetupSaveData stamps the common fields and each category, layout and the reports manager
 * adds its own part. Navigation, selection, history counting and context lookup all walk the same
 * category → layout → history tree, so any reordering goes through the category list and then
 * recounts.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Forms;
using System.Xml.Serialization;
using Cal.CalIO;

namespace CalMAN_Workflow {
    public class Workflow : WorkflowBase, IUserFieldSource {

        /// <summary>
        /// Mutable backing list for the categories. Outside code sees it only through the read-only
        /// wrapper below, so adding, removing and moving categories can only be done through this
        /// class's methods.
        /// </summary>
        private ObservableCollection<LayoutCategory> _LayoutCategories;
        public ReadOnlyObservableCollection<LayoutCategory> LayoutCategories { get; private set; }

        public ReportSourcesManager ReportsManager { get; private set; }

        /// <summary>
        /// Holds the time the workflow was saved. It is set only when a save is restored with its
        /// data (WorkflowAndData) and that save carries a SaveTime.
        /// </summary>
        private DateTimeSource _OpenDateTime = new DateTimeSource();

        public DateTimeSource OpenDateTime {
            get { return _OpenDateTime; }
        }

        /// <summary>
        /// True only when the workflow was restored with the CustomerDBNew restore type. It is
        /// fixed at construction and never changed afterwards.
        /// </summary>
        public bool OverwriteCDFX { get; private set; }

        public AutoStopIO_CheckBox_Property AutoStopIO { get; private set; }

        public ColorspaceOptionsProperty ColorspaceOptionsProp { get; private set; }

        public ReportSourceEditorProperty ReportSourceEditorProp { get; private set; }

        private OptionsMaster _ColorspaceOptions = new OptionsMaster("Workflow Master Options");
        public OptionsMaster ColorspaceOptions {
            get { return _ColorspaceOptions; }
        }

        public string WorkflowPath { get; private set; }
        public string WorkflowFileName { get; private set; }

        /// <summary>
        /// GUID written into the XML of a new empty workflow. A restored workflow takes its GUID
        /// from the save data instead.
        /// </summary>
        private static readonly string UserWorkflowGUID = "3B68A7CA-693B-415B-9520-FC927E1B93E2";

        private string _OriginalWorkflowFullPath;

        public string OriginalWorkflowFullPath {
            get {
                return _OriginalWorkflowFullPath;
            }
            private set {
                _OriginalWorkflowFullPath = value;
            }
        }

        #region Constructor
        /// <summary>
        /// Builds a new untitled workflow from the skeleton XML. Categories are created before
        /// InitProperties here, so ReportSourceEditorProp is added to _Properties ahead of
        /// ColorspaceOptionsProp. The restore constructor does these two steps in the opposite
        /// order.
        /// </summary>
        public Workflow(AppContext mainAppContext) : base(mainAppContext, null, null) {
            WorkflowPath = mainAppContext.WFLoadSave.WorkflowPath;

            XML_Workflow workflow = GetEmptyWorkflow_XML(MainAppContext);
            this.OriginalWindowWidth = workflow.OriginalWindowWidth;
            this.OriginalWindowHeight = workflow.OriginalWindowHeight;

            CreateLayoutCategories(workflow, WorkflowSaveRestoreTypes.WorkflowOnly, null);

            AddNamedImages(WorkflowSaveRestoreTypes.WorkflowOnly);
            DoPostRestoreWork(null);

            this.InitProperties(null);

            // Read after InitProperties has run, so the file name starts out as the current title,
            // which is the localized "untitled" text.
            WorkflowFileName = this.TitleProp.Title;

            RestoreQueue.StartQueue();

            ResetSaveInfo();
            UpdateHistoryCount();
        }

        /// <summary>
        /// The skeleton holds the current UI, IO and DLL versions and a canvas size taken from
        /// brand keys converted to double. It has no properties or global options and exactly one
        /// empty category, which CreateLayoutCategories needs so that LayoutCategories[0] exists.
        /// </summary>
        public static XML_Workflow GetEmptyWorkflow_XML(AppContext MainAppContext) {
            XML_Workflow result = new XML_Workflow() {
                GUID = UserWorkflowGUID,
                UIVersion = MainAppContext.UIVersion.ToString(),
                IOVersion = MainAppContext.IOVersion.ToString(),
                DLLVersion = MainAppContext.DLLVersion,
                OriginalWindowWidth = Convert.ToDouble(Localizer.GetBrandKey("CanvasWidth")),
                OriginalWindowHeight = Convert.ToDouble(Localizer.GetBrandKey("CanvasHeight")),
                Title = Localizer.LOC("UNTITLED"),
                Properties = new List<ChildWindowSavedProperty>(),
                GlobalOptions = null,
                LayoutCategories = new XML_LayoutCategory[1] { LayoutCategory.GetEmptyWorkflowCategory_XML() }
            };
            return result;
        }

        /// <summary>
        /// Restores a workflow from saved XML. Base data, path, versions and window size come
        /// first, then master options, user fields and images, and only then properties and
        /// categories. Categories may reference these, and the splash status is updated at each
        /// stage.
        /// </summary>
        public Workflow(AppContext mainAppContext, FileInfo restoredPath, XML_Workflow saveData, WorkflowSaveRestoreTypes restoreType, IWorkflowStatusSplash splash)
            : base(mainAppContext, null, saveData) {
            IsCustom = saveData.IsCustom;
            Description = saveData.Description;

            this.SetSavedPath(restoredPath);
            OriginalWorkflowFullPath = restoredPath.FullName;

            WorkflowVersionInternal = saveData.WorkflowVersion;

            // new Version throws if the saved version string is not in a parseable form.
            RestoredUIVersion = new Version(saveData.UIVersion);
            RestoredIOVersion = new Version(saveData.IOVersion);
            RestoredDLLVersion = saveData.DLLVersion;

            //previous versions were not sized
            if (RestoredUIVersion.Major >= 5)
            {
                // From UI major version 5 onward the saved canvas size is used. Earlier saves fall
                // back to the fixed 1015 × 684 size.
                this.OriginalWindowWidth = saveData.OriginalWindowWidth;
                this.OriginalWindowHeight = saveData.OriginalWindowHeight;
            }
            else
            {
                this.OriginalWindowWidth = 1015d;
                this.OriginalWindowHeight = 684d;
            }

            this.GUID = saveData.GUID;

            // Master options are restored before any category is built, so categories constructed
            // below see the saved global options.
            ColorspaceOptions.RestoreSerializedData(saveData.GlobalOptions);

            if (saveData.userfields != null) {
                UserFieldSource.ResotoreFields(saveData.userfields);
            }

            splash.Status = Localizer.LOC("INIT_LOAD_IMAGES");
            if (saveData.WorkflowImages != null) {
                foreach (XML_WorkflowImage wfImgSave in saveData.WorkflowImages) {
                    // Each saved image is turned into a WorkflowImage by the named-image store. It
                    // is added only if an equal image is not already present, so duplicate entries
                    // in the save collapse to one.
                    WorkflowImage restoredImage = _NamedImages.CreateWorkflowImage(wfImgSave);

                    if (!WorkflowImages.Contains(restoredImage)) {
                        WorkflowImages.Add(restoredImage);
                    }
                }
            }
            splash.Status = Localizer.LOC("INIT_LOADING_LAYOUT");

            System.Threading.Thread.Sleep(20);

            // Properties are wired before categories here, so ColorspaceOptionsProp lands in
            // _Properties before ReportSourceEditorProp.
            this.InitProperties(saveData);

            this.CreateLayoutCategories(saveData, restoreType, splash);
            AddNamedImages(restoreType);

            DoPostRestoreWork(splash);

            this.OverwriteCDFX = (restoreType == WorkflowSaveRestoreTypes.CustomerDBNew);

            if (saveData.SaveTime.HasValue && restoreType == WorkflowSaveRestoreTypes.WorkflowAndData) {
                OpenDateTime.StoredTime = saveData.SaveTime.Value;
            }

            UpdateHistoryCount();
        }

        /// <summary>
        /// Creates the auto-stop checkbox and restores its state only when save data is given. It
        /// then builds the colorspace options property and subscribes to title and design-mode
        /// changes. Those two subscriptions are removed again in NativeDispose.
        /// </summary>
        private void InitProperties(XML_Workflow saveData) {

            AutoStopIO = new AutoStopIO_CheckBox_Property(this);

            if (saveData != null) {
                AutoStopIO.RestoreData(saveData.Properties);
            }

            ColorspaceOptionsProp = new ColorspaceOptionsProperty(true, ColorspaceOptions, MainAppContext);

            this.CheckBoxProps.CheckBoxes.Add(AutoStopIO);

            this.TitleProp.PropertyChanged += TitleProp_PropertyChanged;
            this.DesignMode.PropertyChanged += DesignMode_PropertyChanged;
            this._Properties.Add(ColorspaceOptionsProp);

        }

        /// <summary>
        /// Only the EffectiveCheck change matters: leaving or entering design mode can make the
        /// selected category unusable, so the selection is re-checked.
        /// </summary>
        private void DesignMode_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            if (e.PropertyName == "EffectiveCheck") {
                UpdateSelectedFromVisibility();
            }
        }

        /// <summary>
        /// Replaces both the backing list and its read-only wrapper, then fills them from the XML.
        /// The reports manager is created after the categories. SelectedCategory is set to the
        /// first category last, because the setter ignores a category that is not yet in
        /// LayoutCategories. The XML must therefore hold at least one category.
        /// </summary>
        void CreateLayoutCategories(XML_Workflow saveData, WorkflowSaveRestoreTypes restoreType, IWorkflowStatusSplash splash) {
            _LayoutCategories = new ObservableCollection<LayoutCategory>();
            LayoutCategories = new ReadOnlyObservableCollection<LayoutCategory>(_LayoutCategories);

            StandardCreate(saveData, restoreType, splash);

            ReportsManager = new ReportSourcesManager(this, MainAppContext, saveData.ReportsManager, restoreType);
            ReportSourceEditorProp = new ReportSourceEditorProperty(ReportsManager);

            this._Properties.Add(ReportSourceEditorProp);

            SelectedCategory = LayoutCategories[0];

            InitContextComponents(saveData);

            LoadComplete = true;
        }

        /// <summary>
        /// Adds categories one after another in XML order, so the saved category order is kept.
        /// </summary>
        private void StandardCreate(XML_Workflow saveData, WorkflowSaveRestoreTypes restoreType, IWorkflowStatusSplash splash) {
            foreach (XML_LayoutCategory xmlCategory in saveData.LayoutCategories) {
                AddLayoutCategoryFromXML(restoreType, splash, xmlCategory);
            }
        }

        private void ParrellelCreate(XML_Workflow saveData, WorkflowSaveRestoreTypes restoreType, IWorkflowStatusSplash splash) {
            Utility.ForEach(saveData.LayoutCategories.AsParallel(),
                (XML_LayoutCategory xmlCategory) => {
                    AddLayoutCategoryFromXML(restoreType, splash, xmlCategory);
                }
            );
        }

        /// <summary>
        /// Subscribes the workflow to the new category's events before it is added to the list, so
        /// change notifications from the category reach the workflow from the start.
        /// </summary>
        private LayoutCategory AddLayoutCategoryFromXML(WorkflowSaveRestoreTypes restoreType, IWorkflowStatusSplash splash, XML_LayoutCategory xmlCategory)
        {
            LayoutCategory category = new LayoutCategory(xmlCategory, MainAppContext, this, restoreType, splash);
            AddChildComponentEvents(category);
            _LayoutCategories.Add(category);
            return category;
        }

        /// <summary>
        /// Throws once the workflow is disposed, since the category list and reports manager are
        /// null by then. Otherwise it writes the common fields with all workflow images, then each
        /// category's save in display order, then the reports manager.
        /// </summary>
        public XML_Workflow GetSaveData(WorkflowSaveRestoreTypes saveType) {
            if (disposedValue) {
                throw new Exception("Attempting to get saved data after workflow has been disposedValue");
            }
            XML_Workflow result = new XML_Workflow();

            SetupSaveData(result, WorkflowImages.ToList());

            List<XML_LayoutCategory> creator = new List<XML_LayoutCategory>();
            foreach (LayoutCategory lc in LayoutCategories) {
                creator.Add(lc.GetSaveData(saveType));
            }
            result.LayoutCategories = creator.ToArray();

            result.ReportsManager = ReportsManager.GetSaveData(saveType);
            result.HasEnteredDesignMode = this.HasEnteredDesignMode;

            return result;
        }

        /// <summary>
        /// Produces a save that holds one category with one layout, plus only the images returned
        /// for that layout by WorkflowImageHelper. This is the shape AddSingleLayout expects. It
        /// returns null if the layout is null or no category contains it.
        /// </summary>
        public XML_Workflow GetSingleLayoutSave(Layout layoutToBackup) {
            if (layoutToBackup == null) {
                return null;
            }

            LayoutCategory owningCategory = LayoutCategories.FirstOrDefault((LayoutCategory category) => { return category.Layouts.Contains(layoutToBackup); });

            if (owningCategory != null) {
                XML_Workflow result = new XML_Workflow();
                SetupSaveData(result, WorkflowImageHelper.GetLayoutBaseImages(layoutToBackup));
                XML_LayoutCategory xmlCategory = new XML_LayoutCategory();
                xmlCategory.Layouts.Add(layoutToBackup.GetSaveData(WorkflowSaveRestoreTypes.WorkflowOnly));
                result.LayoutCategories = new XML_LayoutCategory[] { xmlCategory };
                return result;
            } else {
                return null;
            }
        }

        /// <summary>
        /// Does nothing unless the target category belongs to this workflow. User fields and images
        /// from the single-layout save are restored before the layout itself is added, and only the
        /// first layout of the first category in the save is read.
        /// </summary>
        public void AddSingleLayout(XML_Workflow singleLayoutSaveData, LayoutCategory categoryForImport) {
            if (LayoutCategories.Contains(categoryForImport)) {

                if(singleLayoutSaveData.userfields != null) {
                    UserFieldSource.ResotoreFields(singleLayoutSaveData.userfields);
                }

                if (singleLayoutSaveData.WorkflowImages != null) {
                    AddImagesInIndexedOrder(singleLayoutSaveData.WorkflowImages);
                }

                categoryForImport.AddNewLayout(singleLayoutSaveData.LayoutCategories[0].Layouts[0]);
            }
        }

        /// <summary>
        /// Stamps the running application's versions, not the restored ones, so a re-saved file
        /// records the version that wrote it. Null images are skipped. SaveTime uses local time,
        /// and base component data is written last.
        /// </summary>
        private void SetupSaveData(XML_Workflow workflowSaveData, List<WorkflowImage> imagesToSave) {
            workflowSaveData.GUID = this.GUID;
            workflowSaveData.WorkflowVersion = this.WorkflowVersionInternal;
            workflowSaveData.UIVersion = MainAppContext.UIVersion.ToString();
            workflowSaveData.IOVersion = MainAppContext.IOVersion.ToString();
            workflowSaveData.DLLVersion = MainAppContext.DLLVersion;
            workflowSaveData.OriginalWindowHeight = OriginalWindowHeight;
            workflowSaveData.OriginalWindowWidth = OriginalWindowWidth;
            workflowSaveData.Description = this.Description;

            // Save the master options
            workflowSaveData.GlobalOptions = ColorspaceOptions.GetSerializedData();

            List<XML_WorkflowImage> saveImages = new List<XML_WorkflowImage>();

            foreach (WorkflowImage wfImage in imagesToSave) {
                if (wfImage != null) {
                    saveImages.Add(wfImage.GetSaveData());
                }
            }
            workflowSaveData.WorkflowImages = saveImages.ToArray();

            workflowSaveData.userfields = this.UserFieldSource.GetSave();

            workflowSaveData.SaveTime = DateTime.Now;

            this.SaveBaseComponentData(workflowSaveData);
        }

        #endregion

        #region Update
        /// <summary>
        /// Forwards post-restore work to every category in list order, passing the splash through
        /// so each can report status.
        /// </summary>
        public override void DoPostRestoreWork(IWorkflowStatusSplash splash) {
            foreach (LayoutCategory category in _LayoutCategories) {
                category.DoPostRestoreWork(splash);
            }
        }

        /// <summary>
        /// Ignored once disposed. If the workflow's own lock differs from the requested state, only
        /// the workflow's lock property is changed. The state is pushed to each category directly
        /// only when the workflow's lock already matches.
        /// </summary>
        public override void SetChildLocks(bool newState) {
            if (disposedValue) {
                return;
            }
            if (this.LockPosProp.IsLocked != newState) {
                LockPosProp.IsLocked = newState;
            } else {
                foreach (LayoutCategory category in LayoutCategories) {
                    category.SetChildLocks(newState);
                }
            }
        }

        /// <summary>
        /// Refreshes the path from the load/save helper and the file name from the current title.
        /// The first constructor calls this as its last setup step.
        /// </summary>
        protected override void ResetSaveInfo() {
            WorkflowPath = MainAppContext.WFLoadSave.WorkflowPath;
            WorkflowFileName = TitleProp.Title;
        }

        /// <summary>
        /// Takes the directory as WorkflowPath and strips the extension from the name, so
        /// "Panel.xml" gives "Panel". Replace removes every occurrence of the extension text, not
        /// only the trailing one. An untitled or empty title is replaced by that file name.
        /// </summary>
        public override void SetSavedPath(FileInfo filePath) {
            this.WorkflowPath = filePath.DirectoryName;

            if(!string.IsNullOrEmpty(filePath.Name) && !string.IsNullOrEmpty(filePath.Extension)) {
                WorkflowFileName = filePath.Name.Replace(filePath.Extension, "");
            }

            this.OnPropertyChanged("WorkflowPath");

            if (TitleProp.Title == Localizer.LOC("UNTITLED") || string.IsNullOrEmpty(TitleProp.Title)) {
                TitleProp.Title = WorkflowFileName;
            }

            OriginalWorkflowFullPath = filePath.FullName;
        }

        #endregion

        #region LayoutCategory
        /// <summary>
        /// Names the new category from the count before it is added: with three categories the new
        /// one becomes the localized "Category" text followed by 4. It also inherits the workflow's
        /// current run type.
        /// </summary>
        public LayoutCategory AddNewLayoutCategory() {
            LayoutCategory newLC = new LayoutCategory(MainAppContext, this);

            newLC.TitleProp.Title = Localizer.LOC("CATEGORY") + " " + (_LayoutCategories.Count + 1);
            newLC.RunTypeProp.CurrentRunType = this.RunTypeProp.CurrentRunType;

            AddChildComponentEvents(newLC);
            _LayoutCategories.Add(newLC);

            return newLC;
        }

        /// <summary>
        /// Builds a category from pasted XML using the copy-paste restore type and no splash. It
        /// then raises the reorder notification and recounts histories, so CalContextCount includes
        /// the pasted data.
        /// </summary>
        public LayoutCategory AddNewLayoutCategory(XML_LayoutCategory saveDate) {
            LayoutCategory result = AddLayoutCategoryFromXML(WorkflowSaveRestoreTypes.WorkflowCopyPate, null, saveDate);
            OnWorkflowReordred();
            UpdateHistoryCount();
            return result;
        }

        private LayoutCategory _SelectedCategory = null;
        /// <summary>
        /// Setting null or the current value does nothing. A new category that belongs to the
        /// workflow has its change and visibility subscriptions moved from the old selection, and
        /// the swap is bracketed by the hot-path changing and changed calls.
        /// </summary>
        public LayoutCategory SelectedCategory {
            get {
                return this._SelectedCategory;
            }

            set {
                if (value != null && value != _SelectedCategory) {
                    if (LayoutCategories.Contains(value)) {
                        OnHotPathChanging(false);

                        if (_SelectedCategory != null) {
                            _SelectedCategory.PropertyChanged -= _SelectedCategory_PropertyChanged;
                            this._SelectedCategory.VisibilityProp.Statement.PropertyChanged -= VisibilityProp_PropertyChanged;
                        }
                        _SelectedCategory = value;

                        _SelectedCategory.PropertyChanged += _SelectedCategory_PropertyChanged;
                        this._SelectedCategory.VisibilityProp.Statement.PropertyChanged += VisibilityProp_PropertyChanged;
                        OnHotPathChanged(false);
                    }
                    this.OnPropertyChanged("SelectedCategory");
                    this.OnPropertyChanged("CurrentLayout");
                }

            }
        }

        private void VisibilityProp_PropertyChanged(object sender, PropertyChangedEventArgs e) {
        }

        /// <summary>
        /// Only runs outside design mode. When the selected category is hidden or has no visible
        /// children, it tries the next visible layout and then the previous one, and selects the
        /// first it finds.
        /// </summary>
        private void UpdateSelectedFromVisibility() {
            if (!DesignMode.EffectiveCheck) {
                if (!SelectedCategory.HasVisibleChildren || !SelectedCategory.VisibilityProp.Statement.IsTrue) {
                    // theres no visible catgories or layouts
                    Layout test = GetNextLayout(SelectedCategory.SelectedLayout);
                    if (test == null) {
                        test = GetPreviousLayout(SelectedCategory.SelectedLayout);
                    }

                    // We have a valid layout, select it
                    if (test != null) {
                        test._Select();
                    }
                }
            }
        }

        /// <summary>
        /// Passes the selected category's SelectedLayout changes on as CurrentLayout changes,
        /// because CurrentLayout reads through the selected category.
        /// </summary>
        void _SelectedCategory_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            if (e.PropertyName == "SelectedLayout") {
                this.OnPropertyChanged("CurrentLayout");
            }
        }

        /// <summary>
        /// Reads the selected category's layout. Setting it does not assign anything here; it asks
        /// the given layout to select itself.
        /// </summary>
        public Layout CurrentLayout {
            get {
                return this._SelectedCategory.SelectedLayout;
            }

            set {
                value._Select();
            }
        }

        /// <summary>
        /// Refuses to remove the last category, a category not in the list, or one whose
        /// CalContextCount is not strictly below the workflow's. After removal its events are
        /// unsubscribed, a neighbour is selected if it was selected, and then it is disposed,
        /// recounted and reported as reordered.
        /// </summary>
        public bool RemoveLayoutCategory(LayoutCategory lc) {
            bool result = false;

            if (_LayoutCategories.Count <= 1) {
                return result;
            }
            if (_LayoutCategories.Contains(lc) && lc.CalContextCount < this.CalContextCount) {
                int lcIndex = _LayoutCategories.IndexOf(lc);

                // remove
                result = _LayoutCategories.Remove(lc);

                if (result) {
                    // unsubscribe events
                    RemoveChildComponentEvents(lc, false);

                    if (lc == SelectedCategory) {
                        // We have to be able to select something
                        if (lcIndex < _LayoutCategories.Count) {
                            SelectedCategory = _LayoutCategories[lcIndex];
                        } else {
                            SelectedCategory = _LayoutCategories[lcIndex - 1];
                        }
                    }
                    lc.Dispose();

                    UpdateHistoryCount();

                    // Notify
                    OnWorkflowReordred();
                }
            }
            return result;
        }

        /// <summary>
        /// Swaps the category with the one above it by removing and re-inserting at one position
        /// lower, then announces the reorder. Null and the top category are left as they are.
        /// </summary>
        public void MoveUp(LayoutCategory lc) {
            if (lc == null) {return;}
            int currentPosition = _LayoutCategories.IndexOf(lc);

            // We are already top
            if (currentPosition == 0) { return; }

            // move
            _LayoutCategories.Remove(lc);
            _LayoutCategories.Insert(currentPosition - 1, lc);

            OnWorkflowReordred();
        }

        /// <summary>
        /// Mirror of MoveUp: the category is re-inserted one position further down, and a category
        /// already at the bottom is left in place.
        /// </summary>
        public void MoveDown(LayoutCategory lc) {
            if (lc == null) {return;}
            int currentPosition = _LayoutCategories.IndexOf(lc);

            // We are already bottom
            if (currentPosition + 1 >= _LayoutCategories.Count) {return;}

            // move
            _LayoutCategories.Remove(lc);
            _LayoutCategories.Insert(currentPosition + 1, lc);

            OnWorkflowReordred();
        }


        /// <summary>
        /// Handle cycling forward through our layouts.
        /// </summary>
        public Layout GetNextLayout(Layout l) {
            // First searches later layouts in the same category. If none is visible, it takes the
            // first visible layout of the next category that is visible and has visible children.
            // It returns null when the layout has no category or nothing further qualifies.
            LayoutCategory theCategory = GetLayoutCategory(l);
            if (theCategory == null) {
                return null;
            }

            Layout result = GetNextLayout(l, theCategory, DesignMode.EffectiveCheck, false);
            if (result != null) {
                return result;
            }

            // first category with a visible child
            int firstCatIndex = LayoutCategories.IndexOf(theCategory);
            LayoutCategory firstVisibleCat = null;
            for (int currentIndex = firstCatIndex + 1; currentIndex < LayoutCategories.Count; currentIndex++) {
                // A category qualifies only outside design mode; in design mode this loop finds
                // nothing and the method returns null.
                if (LayoutCategories[currentIndex].VisibilityProp.Statement.IsTrue && LayoutCategories[currentIndex].HasVisibleChildren && !DesignMode.EffectiveCheck) {
                    firstVisibleCat = LayoutCategories[currentIndex];
                    break;
                }
            }

            if (firstVisibleCat != null) {
                return GetNextLayout(firstVisibleCat.Layouts.First(), firstVisibleCat, DesignMode.EffectiveCheck, true);
            }
            return null;
        }

        /// <summary>
        /// Scans forward from the layout's index, starting at that index when includeFirst is true
        /// and one past it otherwise. For layouts [A visible, B hidden, C visible], starting at A
        /// without includeFirst skips B and returns C. In design mode no layout qualifies.
        /// </summary>
        private static Layout GetNextLayout(Layout l, LayoutCategory theCategory, bool inDesignMode, bool includeFirst) {
            Layout result = null;
            int layoutIndex = theCategory.Layouts.IndexOf(l);
            if (!includeFirst) {
                layoutIndex++;
            }
            for (int currentIndex = layoutIndex; currentIndex < theCategory.Layouts.Count; currentIndex++) {
                if (theCategory.Layouts[currentIndex].VisibilityProp.Statement.IsTrue && !inDesignMode) {
                    result = theCategory.Layouts[currentIndex];
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Handle cycling backwards through our categories.
        /// </summary>
        public Layout GetPreviousLayout(Layout l) {
            // Looks backwards inside the current category only when that category is visible, has
            // visible children and design mode is off. If that yields nothing, it steps to earlier
            // categories.
            LayoutCategory theCategory = GetLayoutCategory(l);
            if (theCategory == null) {
                return null;
            }

            Layout result = null;
            if (theCategory.VisibilityProp.Statement.IsTrue && theCategory.HasVisibleChildren && !DesignMode.EffectiveCheck) {
                result = PreviousInCategory(l, theCategory, DesignMode.EffectiveCheck, false);
            }

            // we are just returning the same thing
            if (result == null || result == l) {
                // go get previous category
                int lcIndex = _LayoutCategories.IndexOf(theCategory) - 1;

                LayoutCategory previousLC = theCategory;
                // Walks back until a qualifying category is found. If none qualifies, previousLC
                // stays the layout's own category, and the search below starts from that
                // category's last layout.
                while (lcIndex >= 0 && previousLC == theCategory) {
                    if (LayoutCategories[lcIndex].VisibilityProp.Statement.IsTrue && LayoutCategories[lcIndex].HasVisibleChildren && !DesignMode.EffectiveCheck) {
                        previousLC = LayoutCategories[lcIndex];
                    }
                    lcIndex--;
                }

                // Starts at the chosen category's last layout and includes it, so a visible last
                // layout is returned directly.
                result = PreviousInCategory(previousLC.Layouts[previousLC.Layouts.Count - 1], previousLC, DesignMode.EffectiveCheck, true);
            }
            return result;
        }

        /// <summary>
        /// Returns null if the layout is not in the category. Otherwise it scans toward index 0,
        /// starting on the layout itself when includeLayout is true and one before it otherwise,
        /// and returns the first visible one. In design mode it finds nothing.
        /// </summary>
        private static Layout PreviousInCategory(Layout l, LayoutCategory theCategory, bool inDesignMode, bool includeLayout) {
            Layout result = null;

            if (theCategory.Layouts.IndexOf(l) >= 0) {
                int currentIndex = theCategory.Layouts.IndexOf(l);
                if (!includeLayout) {
                    currentIndex--;
                }

                while (currentIndex >= 0 && result == null) {
                    if (theCategory.Layouts[currentIndex].VisibilityProp.Statement.IsTrue && !inDesignMode) {
                        result = theCategory.Layouts[currentIndex];
                    }
                    currentIndex--;
                }
            }
            return result;
        }

        /// <summary>
        /// finds a workflow children by title for scripting
        /// </summary>
        public LayoutReportBase FindNamedLayout(string category, string title) {
            foreach (LayoutCategory lc in this.LayoutCategories) {
                foreach (LayoutReportBase layout in lc.Layouts) {
                    if (lc.TitleProp.Title.ToUpper() == category.ToUpper() && layout.TitleProp.Title.ToUpper() == title.ToUpper()) {
                        return layout;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// finds the first context within the workflow
        /// </summary>
        public CalContext FindFirstContext() {

            // Only Layout instances count; other report kinds in a category are skipped. The first
            // such layout's first history entry supplies the context, and the method throws if no
            // Layout exists.
            foreach (LayoutCategory lc in this.LayoutCategories) {
                foreach (LayoutReportBase layout in lc.Layouts) {

                    if (layout is Layout) {
                        return (CalContext)layout.History[0].calContext;
                    }
                }
            }

            throw new Exception("Workflow does not contain a hardware");
        }

        /// <summary>
        /// finds the first context within the workflow.  doesnt throw error if not found
        /// </summary>
        public bool TryFindFirstContext(out CalContext result) {

            // Null checks on the categories, their layouts and each history list let this run on a
            // partly built or partly disposed workflow without throwing at those points.
            result = null;

            if (LayoutCategories != null) {
                foreach (LayoutCategory lc in this.LayoutCategories) {
                    if (lc.Layouts != null) {
                        foreach (LayoutReportBase layout in lc.Layouts) {
                            if (layout is Layout){
                                if ( layout.History != null){                                
                                    result = (CalContext)layout.History[0].calContext;
                                }
                            }
                        }
                    }
                }
            }

            return result != null;
        }

        /// <summary>
        /// Returns the first category whose layout list contains the item, or null when it belongs
        /// to none.
        /// </summary>
        public LayoutCategory GetLayoutCategory(LayoutReportBase l) {
            LayoutCategory result = null;
            foreach (LayoutCategory lc in LayoutCategories) {
                if (lc.Layouts.Contains(l)) {
                    result = lc;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Recounts histories before the base handler runs, so anything reacting to the reorder
        /// sees the updated CalContextCount.
        /// </summary>
        protected override void ChildWorkflowReordered(object sender, EventArgs e) {
            UpdateHistoryCount();
            base.ChildWorkflowReordered(sender, e);
        }

        /// <summary>
        /// Int32.MinValue marks "not yet counted". The getter then counts on first read, and the
        /// setter's first assignment stores the value without raising a change notification.
        /// </summary>
        private int _CalContextCount = Int32.MinValue;
        public int CalContextCount {
            get {
                if (_CalContextCount == Int32.MinValue) {
                    UpdateHistoryCount();
                }

                return this._CalContextCount;
            }

            private set {
                if (this._CalContextCount == Int32.MinValue) {
                    _CalContextCount = value;
                }
                if (this._CalContextCount != value) {
                    this._CalContextCount = value;
                    this.OnPropertyChanged("CalContextCount");
                }
            }
        }

        /// <summary>
        /// Walks every category and every Layout instance, counting each history entry and
        /// collecting those layouts. AllLayouts therefore holds only Layout items, and
        /// CalContextCount is the total number of history entries across them.
        /// </summary>
        private void UpdateHistoryCount() {
            int count = 0;
            List<LayoutReportBase> layouts = new List<LayoutReportBase>();
            foreach (LayoutCategory lc in LayoutCategories) {
                foreach (LayoutReportBase layout in lc.Layouts) {
                    if (layout is Layout) {
                        layouts.Add(layout);
                        foreach (DataHistoryReportPageBase ioProgress in layout.History) {
                            DataHistory dh = (DataHistory)ioProgress;
                            count++;
                        }
                    }
                }
            }
            AllLayouts = new ReadOnlyCollection<LayoutReportBase>(layouts);
            CalContextCount = count;
        }

        /// <summary>
        /// On top of the base wiring, visibility-aware children get the same handler on both their
        /// visibility statement and themselves. The handler filters by property name, so it reacts
        /// to either source.
        /// </summary>
        protected override void AddChildComponentEvents(WorkflowComponent component) {
            base.AddChildComponentEvents(component);

            IVisibilityWorkflowComponent visComponent = component as IVisibilityWorkflowComponent;
            if (visComponent != null) {
                visComponent.VisibilityProp.Statement.PropertyChanged += OnChildVisibilityChanged;
                visComponent.PropertyChanged += OnChildVisibilityChanged;
            }
        }

        /// <summary>
        /// Unsubscribes exactly the two handlers added in AddChildComponentEvents, after the base
        /// removal.
        /// </summary>
        protected override void RemoveChildComponentEvents(WorkflowComponent component, bool disposing) {
            base.RemoveChildComponentEvents(component, disposing);

            IVisibilityWorkflowComponent visComponent = component as IVisibilityWorkflowComponent;
            if (visComponent != null) {
                visComponent.VisibilityProp.Statement.PropertyChanged -= OnChildVisibilityChanged;
                visComponent.PropertyChanged -= OnChildVisibilityChanged;
            }
        }

        /// <summary>
        /// Only changes to the statement's IsTrue or the child's HasVisibleChildren trigger a
        /// recount; every other property change is ignored.
        /// </summary>
        private void OnChildVisibilityChanged(object sender, PropertyChangedEventArgs e) {
            if (e.PropertyName == "IsTrue" || e.PropertyName == "HasVisibleChildren") {
                UpdateVisibilityCount();
            }
        }

        private bool _HasVisibleChildren = false;
        public bool HasVisibleChildren {
            get {
                return _HasVisibleChildren;
            }

            set {
                if (value != _HasVisibleChildren) {
                    _HasVisibleChildren = value;
                    OnPropertyChanged("HasVisibleChildren");
                }
            }
        }

        private void UpdateVisibilityCount() {
        }

        private ReadOnlyCollection<LayoutReportBase> _AllLayouts;

        /// <summary>
        /// Replaced as a whole by UpdateHistoryCount. A change is raised only when a different
        /// collection instance is assigned.
        /// </summary>
        public ReadOnlyCollection<LayoutReportBase> AllLayouts {
            get {
                return this._AllLayouts;
            }

            set {
                if (value != _AllLayouts) {
                    _AllLayouts = value;
                    OnPropertyChanged("AllLayouts");
                }
            }
        }

        /// <summary>
        /// Handles select requests only from categories. The category becomes selected, and it
        /// becomes the application's active element only when the request started with that
        /// category rather than being passed up from below.
        /// </summary>
        public override void ChildSelectRequested(object sender, WorkflowChildSelectRequestEventArgs e) {
            if (sender is LayoutCategory) {
                this.SelectedCategory = (sender as LayoutCategory);

                if (e.IsOriginalRequest) {
                    MainAppContext.ActiveElement = SelectedCategory;
                }
            }
        }

        public override void _Select() {
            base._Select();
            this.MainAppContext.ActiveElement = this;
        }

        /// <summary>
        /// Reports active until Dispose has run.
        /// </summary>
        public override bool Active {
            get {
                return !disposedValue;
            }
        }

        #region Display Mode
        #endregion
        #endregion

        #region ContextCounter
        /// <summary>
        /// Index1, Index2 and Index3 pick category, layout and history entry. Each level is bounds-
        /// and null-checked before indexing, and any exception is caught, so a bad index gives
        /// false rather than throwing. It also returns false if the entry's context is not a
        /// CalContext.
        /// </summary>
        public bool TryFindContext(WorkflowContextIndex location, out CalContext foundContext) {
            foundContext = null;
            try {
                if (LayoutCategories != null && LayoutCategories.Count > location.Index1 && LayoutCategories[location.Index1]!=null
                    && LayoutCategories[location.Index1].Layouts != null && LayoutCategories[location.Index1].Layouts.Count > location.Index2 && LayoutCategories[location.Index1].Layouts[location.Index2] != null
                    && LayoutCategories[location.Index1].Layouts[location.Index2].History != null && LayoutCategories[location.Index1].Layouts[location.Index2].History.Count > location.Index3
                    && LayoutCategories[location.Index1].Layouts[location.Index2].History[location.Index3] != null) {

                    foundContext = LayoutCategories[location.Index1].Layouts[location.Index2].History[location.Index3].calContext as CalContext;
                    return foundContext != null;
                } else {
                    return false;
                }
            } catch {
                return false;
            }
        }

        /// <summary>
        /// Inverse of TryFindContext: it compares each history entry's context by reference and
        /// returns the indices of the first match in category, layout, history order.
        /// </summary>
        public bool TryFindIndex(IContextInfo ioContext, out WorkflowContextIndex foundContextIndex) {
            foundContextIndex = null;

            for (int category = 0; category < LayoutCategories.Count; category++) {
                for (int layout = 0; layout < LayoutCategories[category].Layouts.Count; layout++) {
                    for (int history = 0; history < LayoutCategories[category].Layouts[layout].History.Count; history++) {
                        if (LayoutCategories[category].Layouts[layout].History[history].calContext == ioContext) {
                            foundContextIndex = new WorkflowContextIndex(category, layout, history);
                            return true;
                        }
                    }
                }
            }

            return false;
        }
        /// <summary>
        /// Pushes the workflow's current run type down to each category.
        /// </summary>
        protected override void UpdateChildRunType() {
            foreach (LayoutCategory lc in LayoutCategories) {
                lc.RunTypeProp.CurrentRunType = this.RunTypeProp.CurrentRunType;
            }
        }
        #endregion

        #region IUserFields
        private WorkflowUserFields _userfields = new WorkflowUserFields();

        public WorkflowUserFields UserFieldSource { get { return _userfields; } }
        #endregion

        /// <summary>
        /// The dirty flag is simply whether design mode has ever been entered.
        /// </summary>
        public bool IsWorkflowDirty() {
            return this.HasEnteredDesignMode;
        }

        #region IDisposable Members

        /// <summary>
        /// Builds an XML string for comparing two saves by blanking the fields that change on every
        /// save or machine: history context data, the three version strings, window size and save
        /// time. The passed object itself is modified, not a copy.
        /// </summary>
        public static string GetSaveStateComparisionString(XML_Workflow workflow) {

            XML_Workflow compareWorkflow = workflow;

            foreach (XML_LayoutCategory category in compareWorkflow.LayoutCategories) {
                foreach (XML_Layout layout in category.Layouts) {
                    foreach (XML_DataHistory dh in layout.History) {
                        dh.saveData.ContextData = null;
                    }
                }
            }

            compareWorkflow.UIVersion = null;
            compareWorkflow.IOVersion = null;
            compareWorkflow.DLLVersion = null;
            compareWorkflow.OriginalWindowWidth = 0;
            compareWorkflow.OriginalWindowHeight = 0;
            compareWorkflow.SaveTime = new DateTime();

            XmlSerializer writer = new XmlSerializer(typeof(XML_Workflow));

            String xml = "";

            using (var sww = new StringWriter()) {
                writer.Serialize(sww, compareWorkflow);
                xml = sww.ToString();
            }

            return xml;
        }

        /// <summary>
        /// Clears data category by category; the categories and layouts themselves remain.
        /// </summary>
        public override void ClearData() {

            foreach (LayoutCategory lc in LayoutCategories) {
                lc.ClearData();
            }
        }

        /// <summary>
        /// Copies the categories to an array before nulling the backing list, then unsubscribes and
        /// disposes each one. The reports manager is disposed only if present, and the base
        /// disposal runs last after all owned parts are released.
        /// </summary>
        protected override void WorkflowBaseManagedDispose() {
            _ColorspaceOptions.Dispose();
            _NamedImages = null;
            if(_LayoutCategories!=null) {
                LayoutCategory[] layoutsToDispose = _LayoutCategories.ToArray();
                
                // remove
                _LayoutCategories = null;
                foreach (LayoutCategory layout in layoutsToDispose) {
                    RemoveChildComponentEvents(layout, true);
                    layout.Dispose();
                }
            }
            _WorkflowImages = null;
            _SelectedCategory = null;
            _NamedImages = null;
            if (ReportsManager != null) {
                ReportsManager.Dispose();
            }
            ReportsManager = null;

            LayoutCategories = null;

            base.WorkflowBaseManagedDispose();
        }

        /// <summary>
        /// Delegates to the selected category, so a category must be selected when this is called.
        /// </summary>
        public override CalContext GetSelectedContext() {
            return SelectedCategory.GetSelectedContext();
        }
        /// <summary>
        /// Removes the title and design-mode handlers added in InitProperties before the base
        /// native disposal.
        /// </summary>
        protected override void NativeDispose() {
            this.TitleProp.PropertyChanged -= TitleProp_PropertyChanged;
            this.DesignMode.PropertyChanged -= DesignMode_PropertyChanged;
            base.NativeDispose();
        }

        #endregion
    }
}
