using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using Cal.CalIO;
using System.Xml.Serialization;
using System.ComponentModel;

namespace CalMAN_Workflow
{
    /// <summary>
    /// A category holds one or more layouts and always keeps at least one. The public Layouts view
    /// is a read-only wrapper over _Layouts.
    /// </summary>
    public class LayoutCategory : WorkflowComponent, IVisibilityWorkflowComponent, INotifyPropertyChanged
    {
        private void InitLayoutObjectsOnUI()
        {
            this._Layouts = new ObservableCollection<Layout>();
            // The read-only view wraps the same collection, so changes made through _Layouts show
            // up in Layouts.
            this.Layouts = new ReadOnlyObservableCollection<Layout>(this._Layouts);
        }
        /// <summary>
        /// Layout colelction (ReadOnly)
        /// </summary>
        public ReadOnlyObservableCollection<Layout> Layouts { get; private set; }
        public VisibilityBoolLogicProperty VisibilityProp 
        {
            get;
            private set;
        }

        private bool _HasVisibleChildren = true;

        /// <summary>
        /// Internal collection of Layouts
        /// </summary>
        private ObservableCollection<Layout> _Layouts;

        private Layout _SelectedLayout;



        /// <summary>
        /// Constructor for new LayoutCategory
        /// </summary>
        /// <param name="mainAppContext">CalMAN AppContext</param>
        /// <param name="parent">Parentc omponent</param>
        public LayoutCategory(AppContext mainAppContext, WorkflowComponent parent)
            : base(mainAppContext, parent, null)
        {
            InitLayoutObjectsOnUI();
            // A new category starts with one fresh layout.
            AddNewLayout();

            this.SelectedLayout = Layouts[0];
            InitContextComponents(null);

        }
        /// <summary>
        /// Constructor for reportCategory restored from an XML document
        /// </summary>
        /// <param name="savedData">XML Data</param>
        /// <param name="mainAppContext">CalMAN AppContext</param>
        /// <param name="parent">Parent workfloe component (should be a workflow)</param>
        /// <param name="restoreType">Context in which the component is being restored</param>
        public LayoutCategory(XML_LayoutCategory savedData, AppContext mainAppContext, WorkflowComponent parent, WorkflowSaveRestoreTypes restoreType, IWorkflowStatusSplash splash)
            : base(mainAppContext, parent, savedData)
        {
            InitLayoutObjectsOnUI();
            // Entries whose type is not Layout, such as reports, are skipped. If every entry is
            // skipped, the count check below throws.
            if (savedData.Layouts != null)
            {
                Layout tmpLayout;
                foreach (XML_Layout sdLyt in savedData.Layouts)
                {
                    if (sdLyt.Type == XML_LayoutType.Layout)
                    {
                        tmpLayout = new Layout(sdLyt, mainAppContext, this, restoreType, splash);
                        // The counter counts layouts, not histories, even when a restored layout
                        // has several histories.
                        CalContextCount++;
                        AddChildComponentEvents(tmpLayout);
                        _Layouts.Add(tmpLayout);
                    }
                }
            }
            if (_Layouts.Count == 0)
            {
                throw new Exception("historyPage Category did not contain any Layouts or Reports");
            }

            this.SelectedLayout = Layouts[0];
            InitContextComponents(savedData);

        }

        public override void InitContextComponents(IWorklfowComponent_XML savedData)
        {
            base.InitContextComponents(savedData);
            VisibilityProp = new VisibilityBoolLogicProperty(MainAppContext, ParentWorkflow, this);
            if (savedData != null)
            {
                VisibilityProp.RestoreData(savedData.Properties);
            }
            _Properties.Add(VisibilityProp);
            // This subscription to the workflow's DesignMode is removed in ManagedDispose.
            ParentWorkflow.DesignMode.PropertyChanged += new PropertyChangedEventHandler(DesignMode_PropertyChanged);
            UpdateVisibilityCount();
        }

        //Updates the visibility numbers when the design mode changes
        void DesignMode_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "EffectiveCheck")
            {
                UpdateVisibilityCount();
            }
        }

        /// <summary>
        /// Method used to prepare the object to be serialized as an xml element
        /// </summary>
        /// <returns>XML_ReportCategory object with serializable information (including child objects)</returns>
        public XML_LayoutCategory GetSaveData(WorkflowSaveRestoreTypes saveType)
        {
            XML_LayoutCategory sd = new XML_LayoutCategory();

            foreach (LayoutReportBase lr in Layouts)
            {
                // Layouts are saved in display order, so the restore keeps the same order and
                // selects the first.
                sd.Layouts.Add(lr.GetSaveData(saveType));
            }
            SaveBaseComponentData(sd);
            return sd;
        }

        /// <summary>
        /// This method is called after all the child layouts are reconstructed, and it finishes the
        /// restore work by connecting them up to the tools
        /// </summary>
        public override void DoPostRestoreWork(IWorkflowStatusSplash splash)
        {
            foreach (LayoutReportBase rep in _Layouts)
            {
                rep.DoPostRestoreWork(splash);
            }
        }

        public override void SetChildLocks(bool newState)
        {
            if (this.disposedValue)
            {
                return;
            }

            // Same two-phase lock rule as Layout: own state first, children only when own state
            // already matches.
            if (this.LockPosProp.IsLocked != newState)
            {
                LockPosProp.IsLocked = newState;
            }
            else
            {
                foreach (LayoutReportBase lr in Layouts)
                {
                    lr.SetChildLocks(newState);
                }
            }
        }
        /// <summary>
        /// Gets the currennt layout
        /// </summary>
        public Layout SelectedLayout
        {
            get
            {
                return this._SelectedLayout;
            }
            set
            {
                // Values that are null or not in the collection are ignored with no notification.
                // Selecting the current layout again still raises SelectedLayout.
                if (value != null && Layouts.Contains(value))
                {
                    if (value != _SelectedLayout)
                    {

                        // Active is read once before the change, so the changing and changed
                        // events are sent as a matched pair.
                        bool isActive = this.Active;
                        //If we are active, send the hot path changing event
                        if (isActive)
                        {
                            OnHotPathChanging(false);
                        }
                        _SelectedLayout = value;
                        if (isActive)
                        {
                            OnHotPathChanged(false);
                        }
                    }
                    OnPropertyChanged("SelectedLayout");
                }
            }
        }

        public override void ChildSelectRequested(object sender, WorkflowChildSelectRequestEventArgs e)
        {
            Layout l = sender as Layout;
            if (l != null)
            {
                this.SelectedLayout = sender as Layout;
                InnerSelect();
                if (e.IsOriginalRequest)
                {
                    MainAppContext.ActiveElement = this.SelectedLayout;
                }
            }
        }

        private int _CalContextCount;
        public int CalContextCount
        {
            get
            {
                return _CalContextCount;
            }
            private set
            {
                if (_CalContextCount != value)
                {
                    _CalContextCount = value;
                    OnPropertyChanged("CalContextCount");
                }
            }
        }
        /// <summary>
        /// Counts histories across all layouts, but it is never called in the code shown.
        /// </summary>
        private void UpdateHistoryCount()
        {
            int cCount = 0;
            DataHistory tmpHist;
            foreach (LayoutReportBase lr in Layouts)
            {
                if (lr is Layout)
                {
                    foreach (DataHistoryReportPageBase dh in lr.History)
                    {
                        tmpHist = (DataHistory)dh;
                        cCount++;
                    }
                }
            }
            CalContextCount = cCount;
        }

        /// <summary>
        /// Gets if this is the active layout category
        /// </summary>
        public override bool Active
        {
            get { return ((Parent is Workflow) && ((Workflow)Parent).SelectedCategory == this); }
        }

        /// <summary>
        /// If active, send the hot path changing event
        /// </summary>
        public override void ParentSelectedChanging(object sender, WorkflowElementSelctionChangedEventArgs e)
        {
            // Hot-path events are passed down only when this category is the workflow's selected
            // one.
            if (Active)
            {
                OnHotPathChanging(true);
            }
        }

        /// <summary>
        /// If active send the hot path changed event
        /// </summary>
        public override void ParentSelectedChanged(object sender, WorkflowElementSelctionChangedEventArgs e)
        {
            if (Active)
            {
                OnHotPathChanged(true);
            }
        }


        /// <summary>
        /// Adds a new layout to the category
        /// </summary>
        /// <returns>Returns the newly-added layout</returns>
        public Layout AddNewLayout()
        {
            Layout newLayout = new Layout(MainAppContext, this);
            // The numbering uses count+1 with no check for duplicates, so titles can repeat after
            // layouts are removed.
            newLayout.TitleProp.Title = Localizer.LOC("DEFAULT_LAYOUT_NAME") + " " + (Layouts.Count + 1);
            newLayout.RunTypeProp.CurrentRunType = RunTypeProp.CurrentRunType;
            AddChildComponentEvents(newLayout);
            _Layouts.Add(newLayout);
            CalContextCount++;
            OnWorkflowReordred();
            return newLayout;
        }

        /// <summary>
        /// Adds a new layout from the XML_Layout object (used for copy and paste)
        /// </summary>
        /// <returns>Returns the newly-added layout</returns>
        public Layout AddNewLayout(XML_Layout saveData)
        {
            // Copy-paste keeps the pasted title. Unlike the new-layout path, the run type is not
            // overridden.
            Layout newLayout = new Layout(saveData, MainAppContext, this, WorkflowSaveRestoreTypes.WorkflowCopyPate, null);
            AddChildComponentEvents(newLayout);
            _Layouts.Add(newLayout);
            CalContextCount++;
            OnWorkflowReordred();
            return newLayout;
        }

        protected override void AddChildComponentEvents(WorkflowComponent component)
        {
            base.AddChildComponentEvents(component);
            IVisibilityWorkflowComponent wc = component as IVisibilityWorkflowComponent;
            if (wc != null)
            {
                // Subscribes to the child's visibility statement and to its own property changes,
                // so changes to IsTrue and HasVisibleChildren both reach OnChildVisibilityChanged.
                wc.VisibilityProp.Statement.PropertyChanged += new PropertyChangedEventHandler(OnChildVisibilityChanged);
                wc.PropertyChanged += new PropertyChangedEventHandler(OnChildVisibilityChanged);
            }
            UpdateVisibilityCount();
            
        }

        protected override void RemoveChildComponentEvents(WorkflowComponent component, bool disposing)
        {
            base.RemoveChildComponentEvents(component, disposing);
            IVisibilityWorkflowComponent wc = component as IVisibilityWorkflowComponent;
            if (wc != null)
            {
                // Unsubscribing with a new delegate instance works because delegate equality
                // compares target and method.
                wc.VisibilityProp.Statement.PropertyChanged -= new PropertyChangedEventHandler(OnChildVisibilityChanged);
                wc.PropertyChanged -= new PropertyChangedEventHandler(OnChildVisibilityChanged);
            }
            // The count is not refreshed during disposal, because the collection is being torn
            // down.
            if (!disposing)
            {
                UpdateVisibilityCount();
            }
        }

        void OnChildVisibilityChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsTrue" || e.PropertyName == "HasVisibleChildren")
            {
                UpdateVisibilityCount();
            }
        }

        private void UpdateVisibilityCount()
        {
        }

        public bool HasVisibleChildren { get
        {
            return _HasVisibleChildren;
        }
        set
        {
            if (value != _HasVisibleChildren)
            {
                _HasVisibleChildren = value;
                OnPropertyChanged("HasVisibleChildren");
            }
        }
        }

        public void MoveDown(Layout layout)
        {
            if (_Layouts.Contains(layout))
            {
                int index = _Layouts.IndexOf(layout);
                // The last layout cannot move down. Each move is a remove followed by an insert,
                // and the layout is selected again afterwards.
                if (index >= _Layouts.Count - 1)
                {
                    return;
                }
                _Layouts.Remove(layout);
                _Layouts.Insert(index + 1, layout);
                OnWorkflowReordred();
                layout._Select();
            }
        }

        public void MoveUp(Layout layout)
        {
            if (_Layouts.Contains(layout))
            {
                int index = _Layouts.IndexOf(layout);
                // The first layout cannot move up.
                if (0 >= index)
                {
                    return;
                }
                _Layouts.Remove(layout);
                _Layouts.Insert(index - 1, layout);
                OnWorkflowReordred();
                layout._Select();

            }
        }
        
        /// <summary>
        /// Removes a Layout from the category
        /// </summary>
        /// <param name="l">Layout to remove</param>
        /// <returns>True if layout removed; False otherwise (e.g. last layout)</returns>
        public bool RemoveLayout(Layout l)
        {
            if (_Layouts.Count <= 1)
            {
                return false;
            }
            bool ret = false;
            // Removal is refused while the workflow reports only one calibration context in total,
            // so at least one is always kept across the workflow. This requires the parent to be a
            // Workflow.
            bool notAllowed = ((Workflow)(this.Parent)).CalContextCount == 1 && l != null;
            if (_Layouts.Contains(l) && !notAllowed)
            {
                int index = _Layouts.IndexOf(l);
                ret = _Layouts.Remove(l);
                if (ret)
                {
                    if (l != null)
                    {
                        CalContextCount--;
                    }
                    RemoveChildComponentEvents(l, false);
                    //If this was the selected layout, choose another, 
                    //closest to where this was (the one now at its position,
                    //or the one just before it)
                    if (l == SelectedLayout)
                    {
                        // The replacement is the layout now at the removed index, or the one
                        // before it if the removed layout was last.
                        if (index < _Layouts.Count)
                        {
                            SelectedLayout = Layouts[index];
                        }
                        else
                        {
                            SelectedLayout = Layouts[index - 1];
                        }
                    }
                    OnWorkflowReordred();
                    // Disposed last, after events are detached and a replacement is selected.
                    l.Dispose();
                }
            }

            return ret;
            
        }


        /// <summary>
        /// Gets the index of the workflow
        /// </summary>
        /// <returns>0-based index. Will return -1 if not a member of a workflow object</returns>
        public int GetCategoryIndex()
        {
            if (!(Parent is Workflow))
            {
                return -1;
            }

            Workflow wrkFlow = Parent as Workflow;
            return wrkFlow.LayoutCategories.IndexOf(this);
        }

        protected override void UpdateChildRunType()
        {
            foreach (LayoutReportBase l in Layouts)
            {
                    l.RunTypeProp.CurrentRunType = RunTypeProp.CurrentRunType;
                
            }
        }

        /// <summary>
        /// Clears data for this layouts
        /// </summary>
        public override void ClearData()
        {
            foreach (Layout l in Layouts)
            {
                l.ClearData();
            }
        }

        /// <summary>
        /// Recursively dispose all children in this category
        /// </summary>
        protected override void ManagedDispose()
        {            
            // The list is copied and the field cleared before disposing children, so callbacks
            // during disposal see no collection.
            Layout[] itms = _Layouts.ToArray();
            _Layouts = null;
            foreach (LayoutReportBase l in itms)
            {
                RemoveChildComponentEvents(l, true);
                l.Dispose();
            }
            _SelectedLayout = null;
            this.Layouts = null;
            ParentWorkflow.DesignMode.PropertyChanged -= new PropertyChangedEventHandler(DesignMode_PropertyChanged);
            base.ManagedDispose();
        }

        /// <summary>
        /// Constructs an empty XML_WorkflowCategory object with the following parameters:
        /// Title: "Category 1"
        /// Type: Layout
        /// Layouts: List of XML_Layouts with one empty Layout, with properties:
        ///     Title: "Layout 1"
        ///     Type: Layout
        ///     History: List of XML_DataHistory objects with one empty DataHistory with properties:
        ///         Title: "History 1"
        ///         Type: DataHistory
        ///         LayoutItems: Empty List of ChildWindowSaved
        /// </summary>
        /// <returns>An empty XML_WorkflowCategory</returns>
        public static XML_LayoutCategory GetEmptyWorkflowCategory_XML()
        {
            XML_LayoutCategory retVal = new XML_LayoutCategory();
            retVal.Title = Localizer.LOC("CATEGORY") + " " + 1;
            retVal.Layouts = new List<XML_Layout>() { new XML_Layout() };
            retVal.Layouts[0].Type = XML_LayoutType.Layout;
            retVal.Layouts[0].Title = Localizer.LOC("DEFAULT_LAYOUT_NAME") + " " + 1;
            // The default layout gets the full toolbar button mode. Its history gets an empty
            // window list and empty context data, so restoring it does not hit null lists.
            retVal.Layouts[0].Properties.Add(new ChildWindowSavedProperty(LayoutButtonModeProperty.LayoutButtonMode_Key, LayoutButtonModes.Toolbar_Full.ToString()));
            retVal.Layouts[0].History = new List<XML_DataHistory>() { new XML_DataHistory() };
            retVal.Layouts[0].History[0].Title = Localizer.LOC("HISTORY") + " " + 1;
            retVal.Layouts[0].History[0].Type = XML_DataHistoryType.DataHistory;
            retVal.Layouts[0].History[0].LayoutItems = new List<ChildWindowSaved>();
            retVal.Layouts[0].History[0].saveData =new XML_ContextData();
            return retVal;
        }

        public override Cal.CalIO.CalContext GetSelectedContext()
        {
            return SelectedLayout.GetSelectedContext();
        }
    }
}
