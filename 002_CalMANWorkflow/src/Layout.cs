/*
 * Manages one layout: an ordered list of data histories, of which one is selected, plus
 * layout-level options for suppressing patterns, button mode, colorspace settings and help. Both
 * constructors follow the same order. They take colorspace options from the parent workflow, build
 * the option properties, fill the history list and select the first history. They then add the
 * visibility property through InitContextComponents. The suppress-patterns flag goes to the global
 * source response when the layout is entered or the source response changes while the layout is on
 * the hot path. It goes to the selected history's context when the checkbox changes. GetSaveData
 * writes the histories, the colorspace options and the base data that the restoring constructor
 * reads back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Cal.CalIO;
using System.Xml.Serialization;
using System.ComponentModel;

namespace CalMAN_Workflow
{
    public class Layout : LayoutReportBase, IVisibilityWorkflowComponent, INotifyPropertyChanged
    {
        

        /// <summary>
        /// Created in BuildLayoutOptions and registered in CheckBoxProps.CheckBoxes rather than
        /// _Properties, so it is restored separately in the restoring constructor.
        /// </summary>
        private CheckBoxProperty _SupressPatterns;
        public CheckBoxProperty SupressPatterns
        {
            get
            {
                return _SupressPatterns;
            }
        }

        private LayoutButtonModeProperty _HideDefaultButtons;
        public LayoutButtonModeProperty HideDefaultButtons
        {
            get { return _HideDefaultButtons; }
        }

        public ColorspaceOptionsProperty ColorspaceOptionsProp
        {
            get;
            private set;
        }
        public LayoutHelpSelectorProperty LayoutHelp
        {
            get;
            private set;
        }
        public IOptionParent LayoutColorspaceOptions {get; private set;}
        public VisibilityBoolLogicProperty VisibilityProp
        {
            get;
            private set;
        }


        /// <summary>
        /// A layout always reports visible children and never raises a change for this property.
        /// </summary>
        public bool HasVisibleChildren
        {
            get { return true; }
        }

        /// <summary>
        /// Changed only through the SelectedHistory setter, which accepts only a DataHistory
        /// already in History.
        /// </summary>
        private DataHistory _SelectedHistory;
        /// <summary>
        /// Constructor for a new Layout
        /// </summary>
        /// <param name="mainAppContext">CalMAN AppContext</param>
        /// <param name="parent">Parent of this layout (should be a Workflow)</param>
        public Layout(AppContext mainAppContext, WorkflowComponent parent)
            : base(mainAppContext, parent)
        {  
            // Must run before BuildLayoutOptions, because ColorspaceOptionsProp wraps this object.
            // The child options are named from the title as it is at construction time.
            this.LayoutColorspaceOptions = ((Workflow)this.ParentWorkflow).ColorspaceOptions.GetChildOptions("Layout "+this.TitleProp.Title, WorkflowColorspaceProperties.LayoutSettableColorspaceOptions, WorkflowColorspaceProperties.IsolateLevelsOptions);
            // With an empty list this creates a fresh DataHistory rather than a copy, titled with
            // the localized history word and 1.
            AddNewDataHistory();
            this.SelectedHistory = History[0];
            BuildLayoutOptions();            
            // Passing null adds a visibility property with default values.
            InitContextComponents(null);
        }
        /// <summary>
        /// Constructor for a Layout restored from an XML document
        /// </summary>
        /// <param name="savedData">XML Data</param>
        /// <param name="mainAppContext">CalMAN AppContext</param>
        /// <param name="parent">Parent workflow component (should be a Workflow or LayoutCategory)</param>
        /// <param name="restoreType">Context in which the component is being restored</param>
        public Layout(XML_Layout savedData, AppContext mainAppContext, WorkflowComponent parent, WorkflowSaveRestoreTypes restoreType, IWorkflowStatusSplash splash)
            : base(mainAppContext, parent, savedData)
        {
            // Assigned before BuildLayoutOptions for the same reason as in the other constructor.
            // The saved values restored below overwrite the defaults.
            this.LayoutColorspaceOptions = ((Workflow)this.ParentWorkflow).ColorspaceOptions.GetChildOptions("Layout " + this.TitleProp.Title, WorkflowColorspaceProperties.LayoutSettableColorspaceOptions, WorkflowColorspaceProperties.IsolateLevelsOptions);
            BuildLayoutOptions();

            if (savedData != null)
            {
                // Layout-level saved colorspace options take precedence. Otherwise the context
                // options stored with the first saved history are used, which covers saved data
                // without a layout-level entry.
                if (savedData.LayoutColorspaceOptions != null)
                {
                    this.LayoutColorspaceOptions.RestoreSerializedData(savedData.LayoutColorspaceOptions);

                }
                else if (savedData.History != null && savedData.History.Count > 0 && savedData.History[0].saveData != null && savedData.History[0].saveData.ContextOptions != null)
                {
                    this.LayoutColorspaceOptions.RestoreSerializedData(savedData.History[0].saveData.ContextOptions);
                    
                }

                if (splash != null)
                { splash.Status = Localizer.LOC("INIT_LOADING_LAYOUT") + this.TitleProp.Title; }

                // Each saved history is rebuilt and has its events hooked before it joins the
                // list. A null saved list produces one default history instead. If savedData
                // itself is null, nothing is added and the count check below throws.
                if (savedData.History != null)
                {
                    DataHistory tmpHist;
                    foreach (XML_DataHistory sdHist in savedData.History)
                    {
                        tmpHist = new DataHistory(sdHist, mainAppContext, this, restoreType);
                        AddChildComponentEvents(tmpHist);
                        _History.Add(tmpHist);

                    }
                }
                else
                {
                    AddNewDataHistory();
                }

            }

            if (this.History.Count == 0)
            {
                // Reached when the saved History list exists but has no entries, since a layout
                // must always have at least one history to select.
                throw new Exception("historyPage did not conatin any Data History");
            }
            else
            {
                this.SelectedHistory = this.History[0];
            }

            // Passing the saved data here restores the visibility property from the saved
            // properties.
            InitContextComponents(savedData);

            // The three properties below restore from a ChildWindowSaved, so the saved property
            // list is wrapped in one.
            ChildWindowSaved data = new ChildWindowSaved();
            data.Properties = savedData.Properties;
            SupressPatterns.RestoreData(data);
            HideDefaultButtons.RestoreData(data);
            LayoutHelp.RestoreData(data);
        }

        /// <summary>
        /// Runs base setup first, then creates a new visibility property, restores it when saved
        /// data is given, and appends it to _Properties. Each constructor calls this once.
        /// </summary>
        public override void InitContextComponents(IWorklfowComponent_XML savedData)
        {
            base.InitContextComponents(savedData);
            VisibilityProp = new VisibilityBoolLogicProperty(MainAppContext, ParentWorkflow, this);
            if (savedData != null)
            {
                VisibilityProp.RestoreData(savedData.Properties);
            }
            _Properties.Add(VisibilityProp);
        }

        //Called when the source props on the main app context change
        void MainAppContext_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The handler is subscribed to GlobalHardware.PropertyChanged. When the source
            // response changes while this layout is attached and on the hot path, the current
            // suppress setting is reapplied to the new source response.
            if (e.PropertyName == "SourceResponse" && Parent != null && this.IsHotPath())
            {
                this.MainAppContext.GlobalHardware.SourceResponse.SupressPatterns = SupressPatterns.EffectiveCheck;
            }
        }

        //Called when the suppress patterns option changes
        void SupressPatterns_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only EffectiveCheck changes matter. The flag is written to the selected history's
            // context only when that context is a CalContext; otherwise nothing happens.
            if (e.PropertyName == "EffectiveCheck")
            {
                Cal.CalIO.CalContext ctxt = SelectedHistory.calContext as Cal.CalIO.CalContext;
                if (ctxt != null)
                {
                    ctxt.SourceResponse.SupressPatterns = SupressPatterns.EffectiveCheck;
                }
            }
        }

        /// <summary>
        /// Gets if this is the active layout
        /// </summary>
        public override bool Active
        {
            // False for any parent other than a LayoutCategory, even if the layout is displayed.
            get { return ((this.Parent is LayoutCategory) && ((LayoutCategory)this.Parent).SelectedLayout == this); }
        }

        /// <summary>
        /// Sets the suppress pattern flag, then passes the call through
        /// </summary>
        /// <param name="loadComplete"></param>
        /// <param name="inDesignMode"></param>
        protected override void DoEnterComponent(bool loadComplete, bool inDesignMode)
        {            
            // Set before the base enter logic runs, so the global source response already carries
            // this layout's setting when the component is entered.
            MainAppContext.GlobalHardware.SourceResponse.SupressPatterns = SupressPatterns.EffectiveCheck;
            
            base.DoEnterComponent(loadComplete, inDesignMode);

        }

        protected override void DoExitComponent(bool loadComplete, bool inDesignMode)
        {
            base.DoExitComponent(loadComplete, inDesignMode);
            
        }
        

        /// <summary>
        /// Builds the options in the "Layout Operations" Window - Changes Controls and events
        /// for different layout types
        /// </summary>
        private void BuildLayoutOptions()
        {
            // Requires LayoutColorspaceOptions to be set already. The properties are appended to
            // _Properties in this order: colorspace, button mode, help. The GlobalHardware
            // subscription made here is removed in ManagedDispose.
            _SupressPatterns = new CheckBoxProperty(CheckBoxTypes.SUPRESS_PATTERN);
            _HideDefaultButtons = new LayoutButtonModeProperty();
            this.ColorspaceOptionsProp = new ColorspaceOptionsProperty(false, LayoutColorspaceOptions, MainAppContext);
            SupressPatterns.PropertyChanged += new PropertyChangedEventHandler(SupressPatterns_PropertyChanged);
            MainAppContext.GlobalHardware.PropertyChanged += new PropertyChangedEventHandler(MainAppContext_PropertyChanged);
            LayoutHelp = new LayoutHelpSelectorProperty(AppContext.RoboHelp);
            _Properties.Add(ColorspaceOptionsProp);
            _Properties.Add(HideDefaultButtons);
            _Properties.Add(LayoutHelp);
            CheckBoxProps.CheckBoxes.Add(SupressPatterns);

        }
        /// <summary>
        /// Method used to prepare the object to be serialized as an xml element
        /// </summary>
        /// <returns>XML_Layout containing all data for this layout</returns>
        public override XML_Layout GetSaveData(WorkflowSaveRestoreTypes saveType)
        {
            // Histories are saved in list order so the restoring constructor rebuilds them, and
            // selects the first, in the same order.
            XML_Layout sd = new XML_Layout();
            sd.Type = XML_LayoutType.Layout;            

            foreach (DataHistory dh in History)
            {
                sd.History.Add(dh.GetSaveData(saveType));

            }

            sd.LayoutColorspaceOptions = this.LayoutColorspaceOptions.GetSerializedData();

            SaveBaseComponentData(sd);

            return sd;

        }

        /// <summary>
        /// This method is called after all the child reports are reconstructed, and it finishes the
        /// restore work by connecting them up to the tools
        /// </summary>
        public override void DoPostRestoreWork(IWorkflowStatusSplash splash)
        {
            // Runs after the whole tree is rebuilt. Each history finishes its own restore in list
            // order.
            if (splash != null)
            { splash.Status = Localizer.LOC("INIT_LOADING_WINDOWS") + " " + TitleProp.Title; }

            foreach (DataHistory dh in _History)
            {
                dh.DoPostRestoreWork(splash);
            }
        }

        /// <summary>
        /// Only requests from a DataHistory are handled. The app's ActiveElement changes only for
        /// the original request, so bubbled requests select the history without moving the active
        /// element.
        /// </summary>
        public override void ChildSelectRequested (object sender, WorkflowChildSelectRequestEventArgs e)
        {
            DataHistory dh = sender as DataHistory;
            if (dh != null)
            {
                this.SelectedHistory = dh as DataHistory;
                base.InnerSelect();

                if (e.IsOriginalRequest)
                {
                    MainAppContext.ActiveElement = this.SelectedHistory;
                }
            }
        }

        /// <summary>
        /// Does nothing once disposed. If the layout's own lock differs from newState, only that
        /// lock changes. Only when it already matches are the histories updated. For example,
        /// calling true on an unlocked layout locks just the layout, and a second call with true
        /// locks every history.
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
                foreach (DataHistory dh in History)
                {
                    dh.SetChildLocks(newState);
                }
            }
        }

        /// <summary>
        /// Adds a new data history
        /// </summary>
        /// <returns>Returns the newly-added history</returns>
        public DataHistory AddNewDataHistory()
        {
            // The first history is created fresh. Later ones are cloned from the first history
            // through a copy-paste save and restore, then finished with DoPostRestoreWork and
            // DoLocalInit.
            DataHistory newHistory;
            if (_History.Count == 0)
            {
                newHistory = new DataHistory(MainAppContext, this);
            }
            else
            {
                XML_DataHistory saveData = ((DataHistory)History[0]).GetSaveData(WorkflowSaveRestoreTypes.WorkflowCopyPate);
                newHistory = new DataHistory(saveData, MainAppContext, this, WorkflowSaveRestoreTypes.WorkflowCopyPate);
                newHistory.DoPostRestoreWork(null);
                newHistory.DoLocalInit();
            }

            // Numbering starts at count plus one and moves up until a title is unused. For
            // example, with "History 1" and "History 3", it tries 3, which is taken, and settles
            // on "History 4".
            int histIndex = _History.Count;
            histIndex++;
            string title = Localizer.LOC("HISTORY") + " " + histIndex.ToString();
            while (-1 != FindHistoryByName(title))
            {
                histIndex++;
                title = Localizer.LOC("HISTORY") + " " + histIndex.ToString();
            }

            newHistory.TitleProp.Title = title;

            // The new history inherits the layout's run type. It is hooked and added, but it is
            // not selected.
            newHistory.RunTypeProp.CurrentRunType = this.RunTypeProp.CurrentRunType;
            AddChildComponentEvents(newHistory);
            _History.Add(newHistory);
            OnWorkflowReordred();
            return newHistory;
        }

        /// <summary>
        /// Gets or sets the selected datahistory
        /// </summary>
        public override DataHistoryReportPageBase SelectedHistory
        {
            get
            {
                return _SelectedHistory;
            }
            set
            {
                // changeVal ends false only after a real change, so PropertyChanged is raised only
                // then. A null value, a history not in the list, or the current one is ignored.
                // The hot-path changing and changed events surround the swap.
                bool changeVal = true;
                DataHistory newSel = value as DataHistory;
                if (newSel != null && History.Contains(newSel) && newSel != _SelectedHistory)
                {
                    OnHotPathChanging(false);
                    _SelectedHistory = newSel;
                    OnHotPathChanged(false);
                    changeVal = false;
                }
                if (!changeVal)
                {
                    OnPropertyChanged("SelectedHistory");
                }
            }
        }

        /// <summary>
        /// Removes a history from the report
        /// </summary>
        /// <param name="dh">History to remove</param>
        /// <returns>True if removed; False otherwise (e.g only one history)</returns>
        public bool RemoveHistory(DataHistory dh)
        {
            // Refuses to remove the last history. With more than one history it returns true
            // whether or not dh was found in the list.
            if (_History.Count > 1)
            {
                // The index is taken before removal so the nearest neighbour can be selected. For
                // example, removing the selected last item of three leaves index 2, which is not
                // less than the count of 2, so index 1 is selected.
                int index = this.History.IndexOf(dh);
                bool ret = _History.Remove(dh);
                if (ret)
                {
                    RemoveChildComponentEvents(dh, true);
                    if (dh == SelectedHistory)
                    {
                        if (index < History.Count)
                        {
                            SelectedHistory = History[index] as DataHistory;
                        }
                        else
                        {
                            SelectedHistory = History[index - 1] as DataHistory;
                        }
                    }
                    OnWorkflowReordred();
                    // Disposed only after it is unhooked, reselected away from and the reorder is
                    // announced.
                    dh.Dispose();
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gets the index of the Layout in the parent Category 
        /// </summary>
        /// <returns>0-based index. Will return -1 if not a child of a LayoutCategory</returns>
        public int GetLayoutIndex()
        {
            // Returns -1 for any parent that is not a LayoutCategory.
            if (!(Parent is LayoutCategory))
            {
                return -1;
            }
            LayoutCategory cat = Parent as LayoutCategory;
            return cat.Layouts.IndexOf(this);
        }


        /// <summary>
        /// Pushes the layout's run type down to every history whenever the base calls for it.
        /// </summary>
        protected override void UpdateChildRunType()
        {
            foreach (DataHistory dh in History)
            {
                dh.RunTypeProp.CurrentRunType = RunTypeProp.CurrentRunType;
            }
        }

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

        /// <summary>
        /// Recursively disposes all children
        /// </summary>
        protected override void ManagedDispose()
        {
            // Unsubscribes the global hardware handler first, then disposes each history from an
            // array snapshot of the list. After this, History and SelectedHistory are null.
            MainAppContext.GlobalHardware.PropertyChanged -= MainAppContext_PropertyChanged;
            DataHistoryReportPageBase[] itms = this._History.ToArray();
            foreach (DataHistoryReportPageBase dh in itms)
            {
                DataHistory tmpDh = (DataHistory)dh;
                RemoveChildComponentEvents(tmpDh, true);
                tmpDh.Dispose();
            }
            this.History = null;
            _History = null;
            _SelectedHistory = null;
            base.ManagedDispose();
        }

        /// <summary>
        /// Constructs an empty XML_Layout object with the following parameters:
        /// Title: "Layout 1"
        /// Type: Layout
        /// History: List of XML_Data History objects with one empty data history
        /// </summary>
        /// <returns>An empty XML_Layout</returns>
        public static XML_Layout GetEmptyLayout_XML()
        {
            // Provides no properties or layout-level colorspace options. A layout restored from it
            // takes its colorspace settings from the history's ContextOptions, if any.
            XML_Layout retVal = new XML_Layout();
            retVal.Type = XML_LayoutType.Layout;
            retVal.Title = Localizer.LOC("DEFAULT_LAYOUT_NAME") + " " + 1;
            retVal.Type = XML_LayoutType.Layout;
            retVal.History = new List<XML_DataHistory>() { DataHistory.GetEmptyDataHistory() };

            return retVal;
        }

        /// <summary>
        /// Delegates to the selected history and relies on one being selected, which is not the
        /// case after ManagedDispose.
        /// </summary>
        public override Cal.CalIO.CalContext GetSelectedContext()
        {
            return SelectedHistory.GetSelectedContext();
        }

    }


}
