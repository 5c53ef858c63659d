/*
 * Keeps the list of workflow contexts that a window reads from, in one of three modes. Single
 * keeps one context, Multiple keeps a user-chosen list, and Layout mirrors the history of one
 * layout. Every mode works on the same backing list, exposed read-only as SelectedContexts, and
 * CurrentContext is simply its first entry. Changing the mode goes through UpdateMode, which trims
 * or rebuilds that list, while layout history changes and workflow reordering push fresh contexts
 * and path strings through event handlers. SaveData writes the mode and a path string, and
 * RestoreData reads the mode first so the path can be read according to that mode.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Cal.CalIO;
using System.Collections.Specialized;
using System.Windows.Forms;


using CalBinding;

namespace CalMAN_Workflow
{
    /// <summary>
    /// Properties for the PATTERN and REF datasources. 
    /// Change the value of CurrentMode to update the mode that the source selects its source.
    /// </summary>
    public class DataSourceProperty : DataSourcePropertyBase
    {
        #region Constants

        /// <summary>
        /// The parent workflow.
        /// </summary>
        private Workflow ParentWorkflow;
        /// <summary>
        /// The parent component.
        /// </summary>
        private WorkflowComponent ContainingComponent;
        /// <summary>
        /// Lock object for the lazy rebuild of _PathString in the PathString getter.
        /// </summary>
        private object syncRoot = new object();
        /// <summary>
        /// Set only when the containing component is a DataHistory. When the first selected context
        /// is this one, PathString stays empty, so a window that reads its own page saves no path.
        /// </summary>
        private Cal.CalIO.CalContext parentContext;

        /// <summary>
        /// The key for restoring the Path to the saved source for a saved window.
        /// </summary>
        public static readonly string DATASOURCEPATH_KEY = "DataSourcePath";
        /// <summary>
        /// The key for restoring the Mode that saved window was in
        /// </summary>
        public static readonly string DATASOURCE_MODE_KEY = "DataSource_MODE";
#endregion
        #region Selected Contexts
        /// <summary>
        /// Backing field for MultiModeEnabled. Turning it off forces CurrentMode back to Single.
        /// </summary>
        private bool _MultiModeEnabled;

        /// <summary>
        /// The single backing list for all modes, and index 0 is what CurrentContext returns.
        /// Subclasses may add to it directly, bypassing the CurrentContext checks.
        /// </summary>
        protected ObservableCollection<IContextInfo> _ReadWriteSelectedContexts = new ObservableCollection<IContextInfo>();

        /// <summary>
        /// Create the datasourceproperties.
        /// </summary>
        protected DataSourceProperty()
        {

        }
        /// <summary>
        /// Picks the initial context in this order: a containing DataHistory's own context, then
        /// the containing component's selected context, then the first context found in the
        /// workflow.
        /// </summary>
        public DataSourceProperty(Workflow parentWorkflow, WorkflowComponent containingComponent)
        {
            // Must be assigned before anything touches CurrentContext, because both its getter and
            // its setter read SelectedContexts.Count. The CollectionChanged hook makes every add,
            // replace or remove refresh the path strings.
            this.SelectedContexts = new ReadOnlyObservableCollection<IContextInfo>(_ReadWriteSelectedContexts);
            ((INotifyCollectionChanged)this.SelectedContexts).CollectionChanged += new NotifyCollectionChangedEventHandler(DataSourceProperty_CollectionChanged);
            this.ParentWorkflow = parentWorkflow;
            this.ContainingComponent = containingComponent;
            // A DataHistory container also supplies its parent as CurrentLayout, and that setter
            // subscribes to the layout's history. The list is rebuilt from it only when the mode
            // is Layout.
            if (this.ContainingComponent is DataHistory)
            {
                this.parentContext = (this.ContainingComponent as DataHistory).calContext as CalContext;
                this.CurrentContext = (this.ContainingComponent as DataHistory).calContext as CalContext;
                this.CurrentLayout = (this.ContainingComponent as DataHistory).Parent as Layout;
            }
            else if (ParentWorkflow != null)
            {
                if (ContainingComponent != null)
                    this.CurrentContext = this.ContainingComponent.GetSelectedContext();
                else
                {
                    CalContext selection;
                    if (ParentWorkflow.TryFindFirstContext(out selection))
                    {
                        this.CurrentContext = selection;
                    }
                }
                // Only this branch subscribes to reordering, so a property inside a DataHistory
                // does not get reorder events from this constructor. DisposeManaged removes the
                // handler.
                ParentWorkflow.WorkflowReordred += new EventHandler(ParentHistory_WorkflowReordred);
            }
        }

        
        /// <summary>
        /// Runs on each change to the selection, so the cached PathString is cleared and, in
        /// Multiple mode, MultiPathString is rebuilt.
        /// </summary>
        void DataSourceProperty_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateMultiPathString();
        }
        private string _MultiPathString = "";

        /// <summary>
        /// Always clears the PathString cache, so the next read recomputes it from the first
        /// selected context. In Multiple mode it joins the index text of each selected context that
        /// the workflow can still locate, one per line, and skips contexts it cannot find. For
        /// example, with three selected contexts whose middle one is no longer found, the result
        /// has two lines.
        /// </summary>
        private void UpdateMultiPathString()
        {
            _PathString = null;
            if (CurrentMode == DataSourceMode.Multiple)
            {
                String multiString = "";
               
                bool hitOne = false;
                foreach (IContextInfo item in SelectedContexts)
                {
                    WorkflowContextIndex index; 
                    if (ParentWorkflow.TryFindIndex(item, out index))
                    {
                        multiString += index.ToString() + "\n";
                        hitOne = true;
                    }
                    
                }
                // With no index found the string is still empty, and removing at position -1 would
                // throw, so the trailing newline is stripped only after at least one append.
                if (hitOne)
                    multiString = multiString.Remove(multiString.Length - 1);
                this.MultiPathString = multiString;
            }
        }
        

        /// <summary>
        /// After a reorder, a context that is still found has its PathString refreshed from its new
        /// index and the multi-path text rebuilt. A DataHistory otherwise falls back to its own
        /// context. Any other case tries the old path text, then the workflow's first context.
        /// </summary>
        void ParentHistory_WorkflowReordred(object sender, EventArgs e)
        {
            CalContext selection;

            WorkflowContextIndex curentIndex;
            if (ParentWorkflow.TryFindIndex(CurrentContext,out curentIndex))
            {
                this.PathString = curentIndex.ToString();
                UpdateMultiPathString();
            }
            else if (this.ContainingComponent is DataHistory)
                this.CurrentContext = (this.ContainingComponent as DataHistory).calContext as CalContext;
            else
            {
                selection = ParentWorkflow.FindFirstContext();
                WorkflowContextIndex index;
                // When the cache was cleared, the getter recomputes it from the current context,
                // which was just not found, so the text is empty. A failed parse or lookup ends in
                // the first-context fallback.
                if (WorkflowContextIndex.TryParse(this.PathString, out index) && ParentWorkflow.TryFindContext(index, out selection))
                {
                    this.CurrentContext = selection;
                }
                else
                    this.CurrentContext = ParentWorkflow.FindFirstContext();
            }
        }

             

        /// <summary>
        /// Defines behavior for restoring a saved window.
        /// </summary>
        /// <param name="restoreData">Saved window to restore from.</param>
        public override void RestoreData(ChildWindowSaved restoreData)
        {
            if (restoreData != null)
            {
                ChildWindowSavedProperty prop;
                DataSourceMode tempMode;
                // The mode is restored first because the saved path means something different in
                // each mode. A missing or unparsable mode keeps the current one.
                if (restoreData.Properties.TryFindNode(DATASOURCE_MODE_KEY, out prop ) && Cal.CalIO.Utility.EnumTryParse(prop.Value, out tempMode))
                    this.CurrentMode = tempMode;

                prop = restoreData.Properties.FindNode(DATASOURCEPATH_KEY);
                if (prop != null)
                {
                    String path = prop.Value;
                    // SaveData writes an empty path when there was nothing to record. That leaves
                    // the constructor's selection in place.
                    if (String.IsNullOrEmpty(path))
                        return;

                    CalContext selection;
                    switch (this.CurrentMode)
                    {
                        // The full index must resolve to a context, but only its first two parts,
                        // category and layout, choose the layout. Assigning CurrentLayout rebuilds
                        // the list from that layout's tabs. A null layout entry drops the mode to
                        // Single, and a parse or lookup failure changes nothing.
                        case DataSourceMode.Layout:
                            WorkflowContextIndex layout;
                            if (WorkflowContextIndex.TryParse(path,out layout) && ParentWorkflow.TryFindContext(layout, out selection))
                            {
                                Layout newLayout = ParentWorkflow.LayoutCategories[layout.Index1].Layouts[layout.Index2];
                                if (newLayout != null)
                                {
                                    this.CurrentLayout = newLayout;
                                    return;
                                }
                                this.CurrentMode = DataSourceMode.Single;
                            }
                            return;
                        case DataSourceMode.Multiple:

                            // The path is split on newlines, the same format SaveData takes from
                            // MultiPathString. For example, with two lines where only the first
                            // resolves, the list ends with one context.
                            Array ary = path.Split('\n');
                            this._ReadWriteSelectedContexts.Clear(); 
                            foreach (string newPath in ary)
                            {
                                if (this.TryFindContextFromPath(newPath, out selection))
                                    this._ReadWriteSelectedContexts.Add(selection);
                            }
                            // Keeps Multiple mode from ending with an empty selection: if no line
                            // resolved, the workflow's first context is used.
                            if (_ReadWriteSelectedContexts.Count == 0)
                                _ReadWriteSelectedContexts.Add(ParentWorkflow.FindFirstContext());
                            break;
                        case DataSourceMode.Single:
                            // An unresolvable path leaves the current context as it is.
                            if(TryFindContextFromPath(path, out selection))
                            {
                                this.CurrentContext = selection;
                            }
                            
                            return;
                    }

                }
            }
        }

        /// <summary>
        /// Find a context from a path.
        /// </summary>
        /// <param name="value">PATH TO THE CONTEXT</param>
        /// <param name="resotredContext">The context found.</param>
        /// <returns></returns>
        private bool TryFindContextFromPath(string value,out Cal.CalIO.CalContext resotredContext)
        {
            resotredContext = null;
            WorkflowContextIndex index;
            // Fails with a null result when the text does not parse, when there is no parent
            // workflow, or when the index has no context. The workflow null check sits between
            // parsing and lookup.
            return WorkflowContextIndex.TryParse(value, out index) && ParentWorkflow != null && ParentWorkflow.TryFindContext(index, out resotredContext);
      
        }

        /// <summary>
        /// Defines behavior for saving a window.
        /// </summary>
        /// <param name="saveData">Saved window to save to.</param>
        public override void SaveData(ChildWindowSaved saveData)
        {

            String saveString = "";
            // The mode is always saved. The path that follows can be an empty string.
            saveData.Properties.Add(new ChildWindowSavedProperty(DATASOURCE_MODE_KEY, this.CurrentMode.ToString()));
            switch (this.CurrentMode)
            {
                case DataSourceMode.Multiple:
                    // In Multiple mode the newline-separated index list built by
                    // UpdateMultiPathString is saved.
                    saveString = this.MultiPathString;
                    break;
                case DataSourceMode.Single:
                case DataSourceMode.Layout:
                    WorkflowContextIndex restoreContext;
                    if (this.ContainingComponent is DataHistory)
                    {
                        // A DataHistory that still reads its own context saves no path, so on
                        // restore it falls back to the constructor default. Single and Layout both
                        // save the current context's index, and Layout restore uses only its first
                        // two parts.
                        if (this.CurrentContext != (this.ContainingComponent as DataHistory).calContext as CalContext && this.ParentWorkflow.TryFindIndex(this.CurrentContext, out restoreContext))
                            saveString = restoreContext.ToString();
                    }
                    else if (ParentWorkflow != null && ParentWorkflow.TryFindIndex(this.CurrentContext, out restoreContext))
                       saveString = restoreContext.ToString();
                    break;
            }
            
            saveData.Properties.Add(new ChildWindowSavedProperty(DATASOURCEPATH_KEY, saveString));
        }

#endregion

        #region Commands

        /// <summary>
        /// Change the current source.
        /// </summary>
        public override void PromptNewContext()
        {
            // Does nothing without a parent workflow. Otherwise it opens a Single-mode selector
            // seeded with the current selection. On OK the chosen history's context goes through
            // the CurrentContext setter, which ignores contexts the workflow cannot index. Cancel
            // leaves everything unchanged.
            if (ParentWorkflow == null)
                return;

            IContextInfo startContext;
            if ((startContext = CurrentContext) == null)
                ParentWorkflow.FindFirstContext();

            ISourceSelector selector = UI_Provider.NewSourceSelector(this.ParentWorkflow, SelectedContexts.ToArray(), DataSourceMode.Single);



                if (selector.ShowDialog() == DialogResult.OK)
                {
                    this.CurrentContext = selector.SelectedHistory.calContext as CalContext;
                }
        }
        /// <summary>
        /// Change the selected sources.
        /// </summary>
        public void PromptMultiNewContext()
        {
            if (ParentWorkflow == null)
                return;

            IContextInfo startContext;
            if ((startContext = CurrentContext) == null)
                ParentWorkflow.FindFirstContext();

            ISourceSelector selector = UI_Provider.NewSourceSelector(this.ParentWorkflow, SelectedContexts.ToArray(), DataSourceMode.Multiple);
      



            // On OK the selector's contexts overwrite existing entries in place, extras are
            // appended and surplus entries are removed from the end. For example, three current
            // entries and two chosen gives two replacements and one removal. Each step raises
            // CollectionChanged, which rebuilds the multi-path text.
            if (selector.ShowDialog() == DialogResult.OK)
            {
                for (int i = 0; i < selector.SelectedContexts.Count; i++)
                {
                    if (_ReadWriteSelectedContexts.Count > i)
                        _ReadWriteSelectedContexts[i] = selector.SelectedContexts[i].Context;
                    else
                        _ReadWriteSelectedContexts.Add(selector.SelectedContexts[i].Context);

                }
                while (this._ReadWriteSelectedContexts.Count > selector.SelectedContexts.Count)
                    _ReadWriteSelectedContexts.RemoveAt(_ReadWriteSelectedContexts.Count-1);

                // Index 0 may have been replaced, so listeners of CurrentContext are told to
                // re-read it.
                base.OnPropertyChanged("CurrentContext");
            }
        }

        public void PromptNewLayout()
        {
            if (ParentWorkflow == null)
                return;

            IContextInfo startContext;
            if ((startContext = CurrentContext) == null)
                ParentWorkflow.FindFirstContext();

            ISourceSelector selector = UI_Provider.NewSourceSelector(this.ParentWorkflow, SelectedContexts.ToArray(),DataSourceMode.Layout);

            // On OK the chosen layout is assigned, but the list is rebuilt from it only while the
            // mode is Layout.
            if (selector.ShowDialog() == DialogResult.OK)
            {
                CurrentLayout = selector.SelectedLayout;
            }
            
        }
#endregion

        #region Properties


        public override bool MultiModeEnabled
        {
            get
            {
                return _MultiModeEnabled;
            }
            set
            {
                // Disabling switches the mode to Single, which trims the list to its first entry.
                // Enabling leaves the mode unchanged.
                if (_MultiModeEnabled != value)
                {
                    _MultiModeEnabled = value;
                    OnPropertyChanged("MultiModeEnabled");
                    if (value == false)
                        CurrentMode = DataSourceMode.Single;
                }

            }
        }

        
        /// <summary>
        /// Gets or Sets the current <see cref="DataSourceMode"/> 
        /// </summary>
        public DataSourceMode CurrentMode
        {
            get { return _CurrentMode; }
            set
            {
                if (_CurrentMode != value)
                {
                    // Layout is refused without a parent workflow. In that case the stored mode
                    // stays as it was, but the notification and UpdateMode still run with the old
                    // mode.
                    if (value != DataSourceMode.Layout ||  ParentWorkflow != null)
                        _CurrentMode = value;
                    OnPropertyChanged("CurrentMode");
                    UpdateMode();
                    
                }
                
            }
        }

        private DataSourceMode _CurrentMode;
        /// <summary>
        /// Gets a list of the Selected Pages in the workflow.
        /// </summary>
        public override ReadOnlyObservableCollection<IContextInfo> SelectedContexts
        {
            get;
            protected set;
        }

        /// <summary>
        /// Getsthe string that stores the multi path.
        /// This is the just the \n separated paths for each selected page.
        /// </summary>
        public String MultiPathString
        {
            // Written only by UpdateMultiPathString, and only in Multiple mode, so in other modes
            // it keeps its last value.
            get { return _MultiPathString; }
            private set
            {
                if (_MultiPathString != value)
                {
                    this._MultiPathString = value;
                    this.OnPropertyChanged("MultiPathString");
                }
            }
        }

        /// <summary>
        /// Null marks the cached path text as stale. UpdateMultiPathString and the CurrentContext
        /// setter reset it to null.
        /// </summary>
        string _PathString = null;

        public override string PathString
        {
            get 
            {
                // Rebuilds under the lock from the first selected context, so the list must not be
                // empty at this point. The result stays empty when that context is parentContext
                // or has no index in the workflow.
                if (_PathString == null)
                {
                    lock (syncRoot)
                    {
                        _PathString = "";
                        if (this.SelectedContexts[0] != this.parentContext || this.parentContext == null)
                        {
                            WorkflowContextIndex curIndex;
                            if (this.ParentWorkflow.TryFindIndex(this.SelectedContexts[0], out curIndex))
                            {
                                _PathString = curIndex.ToString();
                            }
                        }
                    }
                }
                return _PathString; 
            }
            set
            {
                // Acts only when the text differs from the cache. A resolvable index replaces
                // entry 0 with the context of the DataHistory at that category, layout and history
                // position. The replacement's CollectionChanged clears the cache, so the next read
                // recomputes it. The notification fires even when parsing fails.
                if (_PathString != value)
                {
                    
                    WorkflowContextIndex index;
                    CalContext selection;
                    if (WorkflowContextIndex.TryParse(value, out index) && ParentWorkflow.TryFindContext(index, out selection))
                    {
                       _ReadWriteSelectedContexts[0] = ((DataHistory)ParentWorkflow.LayoutCategories[index.Index1].Layouts[index.Index2].History[index.Index3]).calContext;
                    }
                    OnPropertyChanged("PathString");
                }
            }
        }
        /// <summary>
        /// The currentcontext selected in single modes.
        /// </summary>
        public override IContextInfo CurrentContext
        {
            get
            {
                // Reading has a side effect: with an empty list, the workflow's first context is
                // stored through the setter, which appends it. The result is null when there is no
                // workflow or it has no context.
                if (SelectedContexts.Count > 0)
                    return SelectedContexts[0];
                CalContext _currentContext = null;
                if (ParentWorkflow != null &&  ParentWorkflow.TryFindFirstContext(out _currentContext))
                    this.CurrentContext = _currentContext;

                return _currentContext;
            }
            set
            {
                if (SelectedContexts.Count > 0)
                {
                    // With a non-empty list, entry 0 is replaced only by a non-null value that the
                    // workflow can index, yet the CurrentContext notification fires either way.
                    // With an empty list the value is appended unchecked, null included.
                    if (SelectedContexts[0] != value)
                    {
                        WorkflowContextIndex index;
                        if (value != null && ParentWorkflow.TryFindIndex(value, out index))
                        {
                            _PathString = null;
                            _ReadWriteSelectedContexts[0] = value;
                            OnPropertyChanged("PathString");
                        }
                        OnPropertyChanged("CurrentContext");
                    }
                }
                else
                {
                    _ReadWriteSelectedContexts.Add(value);
                    OnPropertyChanged("CurrentContext");
                }
            }
        }

#endregion
        #region Layout Mode Methods
        private Layout _CurrentLayout;

        public Layout CurrentLayout
        {
            get
            {
                return _CurrentLayout;
            }
            set
            {
                if (_CurrentLayout != value)
                {
                    // Moves the CollectionChanged subscription from the old layout's history to
                    // the new one, so only tab edits in the current layout refresh the list.
                    if (_CurrentLayout != null)
                        ((INotifyCollectionChanged)_CurrentLayout.History).CollectionChanged -= new NotifyCollectionChangedEventHandler(CurrentLayout_TabsUpdated);
                    _CurrentLayout = value;
                    if (_CurrentLayout != null)
                        ((INotifyCollectionChanged)_CurrentLayout.History).CollectionChanged += new NotifyCollectionChangedEventHandler(CurrentLayout_TabsUpdated);
                    this.CreateNewContextsListFromLayout();
                    OnPropertyChanged("CurrentLayout");
                }
            }
        }

        void CurrentLayout_TabsUpdated(object sender, NotifyCollectionChangedEventArgs e)
        {
            CreateNewContextsListFromLayout();
        }

        private void CreateNewContextsListFromLayout()
        {
            // Works only in Layout mode. Without a layout, the first two parts of the current
            // context's index pick one, and assigning it re-enters this method through the setter.
            // Each history entry's context then overwrites the list in order, extra entries are
            // appended and surplus ones trimmed. For example, one entry and a four-tab layout
            // gives one replacement and three appends.
            if (CurrentMode == DataSourceMode.Layout)
            {
                WorkflowContextIndex index;
                if (CurrentLayout == null && ParentWorkflow.TryFindIndex(CurrentContext, out index) && ParentWorkflow.LayoutCategories.Count > 0)
                {

                    Layout layout = ParentWorkflow.LayoutCategories[index.Index1].Layouts[index.Index2];
                    if (layout != null)
                        this.CurrentLayout = layout;
                }
                if (CurrentLayout != null)
                {
                    for (int i = 0; i < CurrentLayout.History.Count; i++)
                    {
                        if (_ReadWriteSelectedContexts.Count > i)
                            _ReadWriteSelectedContexts[i] = CurrentLayout.History[i].calContext;
                        else
                            _ReadWriteSelectedContexts.Add(CurrentLayout.History[i].calContext);
                    }
                    while (_ReadWriteSelectedContexts.Count > CurrentLayout.History.Count)
                        _ReadWriteSelectedContexts.RemoveAt(_ReadWriteSelectedContexts.Count - 1);
                }
            }
            // Raised in every mode, even when the list did not change.
            OnPropertyChanged("CurrentContext");
        }

#endregion
        #region Settings Mode Methods

        private void UpdateMode()
        {
            // Single trims the list to its first entry, Layout rebuilds it from the current
            // layout, and Multiple only refreshes the path text, leaving the list as it is.
            switch (CurrentMode)
            {
                case DataSourceMode.Single:
                    while (_ReadWriteSelectedContexts.Count > 1)
                        _ReadWriteSelectedContexts.RemoveAt(_ReadWriteSelectedContexts.Count-1);
                    break;
                
                case DataSourceMode.Layout:
                    CreateNewContextsListFromLayout();
                    break;
                case DataSourceMode.Multiple:
                    UpdateMultiPathString();
                    break;
                default:
                    break;
            }
        }

        protected override void DisposeManaged()
        {
            // Detaches the reorder handler while the workflow reference is still available, then
            // drops both references before the base cleanup.
            if (ParentWorkflow != null)
                ParentWorkflow.WorkflowReordred -= new EventHandler(ParentHistory_WorkflowReordred);
            ParentWorkflow = null;
            ContainingComponent = null;
            base.DisposeManaged();
        }

        #endregion
    }
}
