using Cal.CalIO;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace CalMAN_Workflow
{
    /// <summary>
    /// This is the base class of all Actions,Layouts and workflows...
    /// </summary>
    public abstract class WorkflowComponent : INotifyPropertyChanged, IDisposable, IActivate, IRunTypeProvider
    {
        #region Fields
        //AppContext required for many tasks
        private AppContext _MainAppContext;
        #endregion

        public AppContext MainAppContext { get { return _MainAppContext; } }

        #region Events
        public event EventHandler DataUpdated;
        
        /// <summary>
        /// This event is raised when the workflow is changed when compared to its saved state
        /// </summary>
        public event EventHandler WorkflowUpdated;
        /// <summary>
        /// This event is raised when an item is reordered
        /// </summary>
        public event EventHandler WorkflowReordred;
        
        public event PropertyChangedEventHandler PropertyChanged;

        public WorkflowComponent Parent { get; private set; }

        public WorkflowBase ParentWorkflow { get; private set; }

        /// <summary>
        /// This event is raised to request a different workflow object be selected, and the designer changed accordingly
        /// </summary>
        public event WorkflowChildSelectRequestEvent SelectRequested;

        public event WorkflowElementSelctionChangedEvent HotPathChanging;
        public event WorkflowElementSelctionChangedEvent HotPathChanged;

        /// <summary>
        /// These are the properties for this object.
        /// This get's updated when workflow is loaded each time, fieldValue is then restored.
        /// I'm not intrested in changed events
        /// </summary>
        public ReadOnlyObservableCollection<PropertiesControlVM> Properties { get; private set; }
        public CheckBoxPropertyContainer CheckBoxProps { get; private set; }
        public TitleProperty TitleProp { get; private set; }
        public RunTypeProperty RunTypeProp { get; private set; }
        public LockPositionProperty LockPosProp { get; private set; }
        public ILockerProperty LockProp { get { return LockPosProp; } }
        public PreActionProperty PreActionProp { get; private set; }
        public PostActionProperty PostActionProp { get; private set; }
        public IHelpContent Help { get; protected set; }
        
        #endregion
        #region Constructors

        protected ObservableCollection<PropertiesControlVM> _Properties = new ObservableCollection<PropertiesControlVM>();
        /// <summary>
        /// Throws ArgumentNullException on a null context. A null savedData leaves every property
        /// at its defaults, and a null parent makes this the root of the tree.
        /// </summary>
        public WorkflowComponent(AppContext mainAppContext, WorkflowComponent parent, IWorklfowComponent_XML savedData)
        {
            if (mainAppContext == null)
            {
                throw new ArgumentNullException("mainAppContext");
            }
            
            _MainAppContext = mainAppContext;
            Properties = new ReadOnlyObservableCollection<PropertiesControlVM>(_Properties);

            Parent = parent;
            if (parent == null)
            {
                // A root component is its own ParentWorkflow; this is null unless the root derives
                // from WorkflowBase, and DoAction then runs enter and exit actions as if loading
                // were complete and design mode were off.
                ParentWorkflow = this as WorkflowBase;
            }
            else
            {
                // Children take the root's workflow, so the parent's constructor must have
                // finished before a child is built.
                ParentWorkflow = parent.ParentWorkflow;
            }
            #region Properties Initialization
            TitleProp = new TitleProperty();
            if (savedData != null)
            {
                TitleProp.Title = savedData.Title;
                TitleProp.RestoreData(savedData.Properties);
            }
            // default(RunType) is listed first so a component can stay without a run type of its
            // own.
            RunType[] validRunTypes = new RunType[] { default(RunType), RunType.Adjust, RunType.Verify3x3, RunType.OneX5, RunType.Verify17Pt, RunType.Verify21Pt, RunType.Verify33Pt, RunType.Verify10Pt, RunType.Verify13Pt };
            RunTypeProp = new RunTypeProperty(validRunTypes, MainAppContext);
            if (savedData != null)
            {
                RunTypeProp.RestoreData(savedData.Properties);
            }
            // The handler is attached only after RestoreData, so restoring a saved run type does
            // not push it down to children during construction.
            RunTypeProp.PropertyChanged += RunTypeProp_PropertyChanged;

            LockPosProp = new LockPositionProperty(ParentWorkflow);
            if (savedData != null)
            {
                LockPosProp.RestoreData(savedData.Properties);
            }
            // Attached after restore for the same reason, so a saved lock state is not copied to
            // children while loading.
            LockPosProp.PropertyChanged += LockPosProp_PropertyChanged;
            
            CheckBoxProps = new CheckBoxPropertyContainer();
            
            _Properties.Add(TitleProp);
            _Properties.Add(RunTypeProp);
            _Properties.Add(LockPosProp);
            _Properties.Add(CheckBoxProps);
            #endregion
            if (savedData != null && savedData.Help != null)
            {
                Help = new BasicHelpContent(savedData.Help);
            }
            // With no saved help or null help data, a blank FlowDoc help is created, so Help is
            // never null after construction and SaveBaseComponentData can call it.
            if (Help == null)
            {
                Help = new BasicHelpContent(new HelpContent_ElementBase_XML() { ContentType = HelpContentType.FlowDoc });
            }
        }
        /// <summary>
        /// Runs once; a second call returns at the null check, so the pre and post action
        /// properties are never added twice. DoEnterComponent and DoExitComponent use them, so this
        /// must run before the component can become active.
        /// </summary>
        public virtual void InitContextComponents(IWorklfowComponent_XML savedData)
        {
            if (PreActionProp != null)
            {
                return;
            }

            PreActionProp = new PreActionProperty(MainAppContext, ParentWorkflow, this);
            if (savedData != null)
            {
                PreActionProp.RestoreData(savedData.Properties);
            }

            PostActionProp = new PostActionProperty(MainAppContext, ParentWorkflow, this);
            if (savedData != null)
            {
                PostActionProp.RestoreData(savedData.Properties);
            }

            _Properties.Add(PreActionProp);
            _Properties.Add(PostActionProp);
        }
        #endregion

        #region Menue Updates
        /// <summary>
        /// Ignored after dispose because handlers can still be queued on the property while the
        /// component is being torn down.
        /// </summary>
        void LockPosProp_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (disposedValue)
            {
                return;
            }
            if (e.PropertyName == "IsLocked")
            {
                SetChildLocks(LockPosProp.IsLocked);
            }
        }

        /// <summary>
        /// Called when the RunType changes
        /// </summary>
        void RunTypeProp_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CurrentRunType")
            {
                UpdateChildRunType();
            }
        }
        

        /// <summary>
        /// Updates the run type for any child elements that have a specific type
        /// </summary>
        protected abstract void UpdateChildRunType();


        /// <summary>
        /// This updates the lock position for child elements if there are any...
        /// </summary>
        public abstract void SetChildLocks(bool newState);


        #endregion
        #region Clean Data
        /// <summary>
        /// Saves the base component data.
        /// Derrived classes should call this to save the basic data, and then do there own custom stuff too
        /// This is for the custom property object's data
        /// </summary>
        protected void SaveBaseComponentData(IWorklfowComponent_XML propertiesSave)
        {
            // Writes every property in list order into the same Properties store the constructor
            // restores from, including any property a derived class added.
            foreach (PropertiesControlVM property in _Properties)
            {
                property.SaveData(propertiesSave.Properties);
            }
            // Help must not be null here; the constructor sees to that.
            propertiesSave.Help = Help.GetHelpSaveData();
        }

        public abstract void DoPostRestoreWork(IWorkflowStatusSplash splash);

        public abstract void ClearData();
       
        #endregion

        #region Events Handlers
        /// <summary>
        /// Called when a child stuff and data gets updated
        /// derived classes should over rid to handle there updates
        /// </summary>
        protected virtual void ChildDataUpdated(object sender, EventArgs e)
        {
            // The setter raises events only when the value changes, so a second child update
            // leaves the flag set without firing again.
            IsDataDirty = true;
        }
        /// <summary>
        /// Called when a child workflow gets updated
        /// derived classes should over rid to handle there updates
        /// </summary>
        protected virtual void ChildWorkflowUpdated(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Called when a child workflow is reordered
        /// </summary>
        protected virtual void ChildWorkflowReordered(object sender, EventArgs e)
        {
            OnWorkflowReordred();
        }
        /// <summary>
        /// Only allows "SELECTION ON FOCUS" for active object's along the path
        /// </summary>
        public virtual void ParentSelectedChanging(object sender, WorkflowElementSelctionChangedEventArgs e)
        {
            // The exit action runs only for components on the active path, before selection moves
            // away.
            if (Active)
            {
                OnHotPathChanging(true);
            }
        }
        /// <summary>
        /// Only allows "SELECTION ON FOCUS" for active object's along the path
        /// </summary>
        public virtual void ParentSelectedChanged(object sender, WorkflowElementSelctionChangedEventArgs e)
        {
            if (Active)
            {
                OnHotPathChanged(true);
            }
            // Raised even when inactive, so bindings re-read Active after every selection change,
            // on or off the path.
            OnPropertyChanged("Active");
        }

        #endregion
        #region Event Invokers & related stuff
        /// <summary>
        /// This is typically used by derived classes to indicate they've been changed
        /// </summary>
        public bool IsDataDirty 
        {
            get 
            { 
                return _IsDataDirty;
            } 
            protected set 
            { 
                if (_IsDataDirty != value) 
                { 
                    _IsDataDirty = value; 
                    OnDataUpdated();
                    OnPropertyChanged("IsDataDirty");
                }
            }
        }
        private bool _IsDataDirty = false;

        /// <summary>
        /// Does the "ENTER" and "Exit" actions for this component
        /// </summary>
        /// <param name="IsEnter"></param>
        void DoAction(bool IsEnter)
        {
            // These defaults apply only when there is no parent workflow: actions then run.
            bool loadComplete = true;
            bool inDesignMode = false;
            if (ParentWorkflow != null)
            {
                loadComplete = ParentWorkflow.LoadComplete;
                inDesignMode = ParentWorkflow.DesignMode.EffectiveCheck;
            }

            if (IsEnter)
            {
                DoEnterComponent(loadComplete, inDesignMode);
            }
            else
            {
                DoExitComponent(loadComplete, inDesignMode);
            }
        }
        /// <summary>
        /// Does the action for enter the component
        /// </summary>
        protected virtual void DoEnterComponent(bool loadComplete, bool inDesignMode)
        {
            // Each phase runs in order, pre logic, logic, then post logic, against the context the
            // component selects for itself.
            if (loadComplete && !inDesignMode)
            {
                CalContext contxt = GetSelectedContext();
                AppActions.PerformAction(PreActionProp.PreLogicAction, MainAppContext, contxt);
                AppActions.PerformAction(PreActionProp.LogicActionString, MainAppContext, contxt);
                AppActions.PerformAction(PreActionProp.PostLogicAction, MainAppContext, contxt);
            }
        }
        /// <summary>
        /// Does the action for exiting the component
        /// </summary>
        /// <param name="loadComplete"></param>
        /// <param name="inDesignMode"></param>
        protected virtual void DoExitComponent(bool loadComplete, bool inDesignMode)
        {
            // Uses CurrentIOContext, not GetSelectedContext, because exit runs before selection
            // moves, so the current context is still the one being left.
            if (loadComplete && !inDesignMode)
            {
                // Generally exit actions should be carried out using the context that is "Leaving" (i.e. the context that is leaving)
                AppActions.PerformAction(PostActionProp.PreLogicAction, MainAppContext, MainAppContext.CurrentIOContext);
                AppActions.PerformAction(PostActionProp.LogicActionString, MainAppContext, MainAppContext.CurrentIOContext);
                AppActions.PerformAction(PostActionProp.PostLogicAction, MainAppContext, MainAppContext.CurrentIOContext);
            }
        }

        public abstract void ChildSelectRequested(object sender, WorkflowChildSelectRequestEventArgs e);
        
        //will look at "parents" for "active"

        public abstract bool Active { get; }
        /// <summary>
        /// Starts at this component and walks up the parents, stopping at the root. The root's own
        /// Active value is never checked.
        /// </summary>
        protected bool IsHotPath()
        {
            if (!Active)
            {
                return false;
            }

            WorkflowComponent parent = this;
            bool AllHot = true;
            while (parent.Parent != null)
            {
                if (!parent.Active)
                {
                    AllHot = false;
                    break;
                }
                parent = parent.Parent;
            }
            return AllHot;
        }

     
      
        /// <summary>
        /// Gets Selcted Context, used by UpdateAndSync for the current layout
        /// </summary>
        public abstract CalContext GetSelectedContext();
        

        /// <summary>
        /// The user chose to select this object from some external thing
        /// </summary>
        public virtual void _Select()
        {
            OnSelectRequested(true);
        }
        /// <summary>
        /// This select is part of the internal framework to invoke the Events for stuff
        /// </summary>
        protected virtual void InnerSelect()
        {
            OnSelectRequested(false);
        }
        protected void OnPropertyChanged(string propertyName)
        {
            if (disposedValue)
            {
                return;
            }
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        private void OnDataUpdated()
        {
            if (disposedValue)
            {
                return;
            }
            if (DataUpdated != null)
            {
                DataUpdated(this, new EventArgs());
            }
        }
        /// <summary>
        /// This is typically used for items in the workflow collection, the workflow is connected to the children events
        /// </summary>
        public virtual void OnWorkflowReordred()
        {
            if (disposedValue)
            {
                return;
            }
            if (WorkflowReordred != null)
            {
                WorkflowReordred(this, new EventArgs());
            }
        }
        /// <summary>
        /// This is typically used for items in the workflow collection, the workflow is connected to the children events
        /// </summary>
        void OnWorkflowUpdated()
        {
            if (disposedValue)
            {
                return;
            }
            if (WorkflowUpdated != null)
            {
                WorkflowUpdated(this, new EventArgs());
            }
        }
        protected void OnSelectRequested(bool originalObject)
        {
            if (disposedValue)
            {
                return;
            }
            if (SelectRequested != null)
            {
                SelectRequested(this, new WorkflowChildSelectRequestEventArgs(originalObject));
            }
        }
      
        /// <summary>
        /// Observers see the change before the exit action runs, so children leave before their
        /// parent.
        /// </summary>
        protected void OnHotPathChanging(bool doExitAction)
        {
            if (disposedValue)
            {
                return;
            }
            if (HotPathChanging != null)
            {
                HotPathChanging(this, new WorkflowElementSelctionChangedEventArgs());
            }

            if (doExitAction)
            {
                DoAction(false);
            }
        }
        /// <summary>
        /// The enter action runs before observers are told, so the parent enters before its
        /// children.
        /// </summary>
        protected void OnHotPathChanged(bool doEnterAction)
        {
            if (disposedValue)
            {
                return;
            }
            if (doEnterAction)
            {
                DoAction(true);
            }

            if (HotPathChanged != null)
            {
                HotPathChanged(this, new WorkflowElementSelctionChangedEventArgs());
            }
            
            OnPropertyChanged("Active");
        }
        #endregion
        #region Events Cleaning
       
        /// <summary>
        /// Undoes AddChildComponentEvents; both must stay in step, or a removed child keeps getting
        /// hot path calls and stays reachable.
        /// </summary>
        protected virtual void RemoveChildComponentEvents(WorkflowComponent component, bool disposing)
        {
            component.WorkflowUpdated -= ChildWorkflowUpdated;
            component.DataUpdated -= ChildDataUpdated;
            component.SelectRequested -= ChildSelectRequested;
            component.WorkflowReordred -= ChildWorkflowReordered;

            // The child listens to this parent's hot path events, so the subscription is on this
            // object, not on the child.
            HotPathChanging -= component.ParentSelectedChanging;
            HotPathChanged -= component.ParentSelectedChanged;
        }
        protected virtual void AddChildComponentEvents(WorkflowComponent component)
        {
            component.WorkflowUpdated += ChildWorkflowUpdated;
            component.DataUpdated += ChildDataUpdated;
            component.SelectRequested += ChildSelectRequested;
            component.WorkflowReordred += ChildWorkflowReordered;

            HotPathChanging += component.ParentSelectedChanging;
            HotPathChanged += component.ParentSelectedChanged;
        }
        #endregion
        #region Dispose related
        protected bool disposedValue = false;
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// This is the final dispose rourtine for this object
        /// </summary>
        /// <param name="disposing">indicateds if this is a call to release managed resources</param>
        private void Dispose(bool disposing)
        {
            // Disposing twice does nothing; the flag is set first, so event raisers called during
            // teardown return at once.
            if (!disposedValue)
            {
                disposedValue = true;
                if (disposing)
                {
                    // On managed dispodse remove all the member pointers
                    ManagedDispose();
                }
                // Now we do the native clean up
                NativeDispose();
            }
        }
        /// <summary>
        /// If we have Managed objects to release, do it here
        /// </summary>
        protected virtual void ManagedDispose()
        {
            // Properties may outlive this component, so their handlers are detached here to drop
            // their reference to it.
            RunTypeProp.PropertyChanged -= RunTypeProp_PropertyChanged;
            LockPosProp.PropertyChanged -= LockPosProp_PropertyChanged;
        }
        /// <summary>
        /// This disposed all the native resources
        /// </summary>
        protected virtual void NativeDispose()
        {
            // Every item in the list is cast to IDisposable, so each property added to _Properties
            // must implement it.
            foreach (PropertiesControlVM propertyVM in _Properties)
            {
                if (propertyVM != null)
                {
                    ((IDisposable)propertyVM).Dispose();
                }
                
            }
            LockPosProp.Dispose();
            CheckBoxProps = null;
            TitleProp = null;
            RunTypeProp = null;
            LockPosProp = null;
            PreActionProp = null;
            PostActionProp = null;
            // HotPathChanging is not cleared here, unlike the other events.
            DataUpdated = null;
            WorkflowUpdated = null;
            WorkflowReordred = null;
            PropertyChanged = null;
            SelectRequested = null;
            HotPathChanged = null;
            Parent = null;
            ParentWorkflow = null;
        }
        #endregion
        #region IActivate Members

        public virtual void Activate()
        {
            OnSelectRequested(true);
        }
        public virtual void Deactivate()
        {
        }
        #endregion
        /// <summary>
        /// This is the name as stored in the title property
        /// </summary>
        public string ElementName { get { return TitleProp.Title; } }
        /// <summary>
        /// Dot-joined path of titles from the root down; a root "Flow" with child "Step" gives
        /// "Flow.Step".
        /// </summary>
        public string FullName
        {
            get
            {
                if (this.Parent != null)
                {
                    return ((Parent.FullName) + ("." + ElementName));
                }
                else
                {
                    return ElementName;
                }
            }
        }
        public override string ToString()
        {
            string staticText = string.Format("{0} - {1}", this.GetType(), this.FullName);
            return staticText;
        } 

    }
}
