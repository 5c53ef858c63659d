/*
 * Base for a chart window placed on a report page. Init builds the window's property view models,
 * restores them from the saved data and collects them in _Properties, which Properties exposes
 * read-only and GetXMLData walks to save them again. The chart title follows the selected subtype,
 * and help content is rebuilt whenever the subtype properties change. Selection, help, properties
 * and z-order requests are passed to the application context reached through childWindowContext.
 */
using System;
using System.Linq;
using System.Windows;
using System.ComponentModel;
using Cal.CalIO;
using CalBinding;
using System.Collections.ObjectModel;
using System.Drawing.Drawing2D;

namespace CalMAN_Workflow
{
    public abstract class ChildWindow : SimpleDependencyObject, INotifyPropertyChanged, IActivate, IRunTypeProvider, IDisposable
    {
        
        #region General
        
        /// <summary>
        /// Serves both as the key of the saved title entry and as the property name raised when
        /// ChartTitle changes.
        /// </summary>
        private const String CHARTITLE_KEY = "ChartTitle";
        /// <summary>
        /// Constructor
        /// </summary>
        public ChildWindow(ChildWindowBaseVM newContext, ChildWindowTypes windowType, 
            DataHistoryReportPageBase parent, ChildWindowSaved restoreData, ChartSubType[] chartSubTypes, RunType[] chartRunTypes)
        {
            // ItemType, childWindowContext and WorkflowParent must be set before Init and SetHelp,
            // which read them; SetHelp comes last because it needs SubTypeProps from Init.
            ItemType = windowType;
            childWindowContext = newContext;
            WorkflowParent = parent;
            Init(newContext, restoreData, chartSubTypes, chartRunTypes);
            SetHelp();
        }

        private void Init(ChildWindowBaseVM newContext, ChildWindowSaved restoreData, ChartSubType[] chartSubTypes, RunType[] chartRunTypes)
        {
            if (WorkflowParent != null)
            {
                // Only a window with a parent gets its design-mode flag bound to the parent's
                // workflow; otherwise IsInDesignMode keeps whatever value it holds.
                BindingOperations.SetBinding(this, IsInDesignModeProperty, new Binding("ParentWorkflow.DesignMode.EffectiveCheck") { Source = WorkflowParent });
            }

            BaseProps = new BaseChildWindowProperties(newContext);
            BaseProps.RestoreData(restoreData);

            SubTypeProps = new SubTypeChartProperty(chartSubTypes, restoreData);
            // The title is taken from the restored subtype before subscribing, so later subtype
            // changes update it through SubTypeProps_PropertyChanged.
            ChartTitle = GetTitleOnSubTypeChange(SubTypeProps.SelectedSubType);
            SubTypeProps.PropertyChanged += new PropertyChangedEventHandler(SubTypeProps_PropertyChanged);

            RunTypeProp = new RunTypeProperty(chartRunTypes, newContext.TheAppContext, restoreData);

            // The chart source property belongs to the context rather than this window, but it is
            // restored here and added to _Properties so it is saved with the window.
            newContext.ChartSourceProp.RestoreData(restoreData);

            ToolTipProps = new ToolTipProperty();
            ToolTipProps.RestoreData(restoreData);

            // TransparentBackground is created with its field, so it exists before Init runs; it
            // is not added to _Properties itself but placed in CheckBoxProps below.
            TransparentBackground.RestoreData(restoreData);

            CheckBoxProps = new CheckBoxPropertyContainer();

            VisibilityProp = new VisibilityBoolLogicProperty(newContext, restoreData);

            #region collection building
            // This order is the order of the Properties collection and the order in which
            // GetXMLData calls SaveData.
            _Properties.Add(SubTypeProps);
            _Properties.Add(newContext.ChartSourceProp);
            _Properties.Add(VisibilityProp);
            _Properties.Add(RunTypeProp);
            _Properties.Add(ToolTipProps);
            _Properties.Add(CheckBoxProps);
            _Properties.Add(BaseProps);

            CheckBoxProps.CheckBoxes.Add(TransparentBackground);

            // The wrapper shares the underlying collection, so items a subclass adds to
            // _Properties later also appear in Properties with change notifications.
            Properties = new ReadOnlyObservableCollection<PropertiesControlVM>(_Properties);
            #endregion collection building
        }

        public ReadOnlyObservableCollection<PropertiesControlVM> Properties { get; private set; }

        public BaseChildWindowProperties BaseProps { get; private set; }
        /// <summary>
        /// The same object as BaseProps, seen through its locking interface.
        /// </summary>
        public ILockerProperty LockProp { get { return BaseProps; } }
        public SubTypeChartProperty SubTypeProps { get; private set; }
        public CheckBoxPropertyContainer CheckBoxProps { get; private set; }
        public RunTypeProperty RunTypeProp { get; private set; }

        public ToolTipProperty ToolTipProps { get; private set; }

        public CheckBoxProperty TransparentBackground { get { return _TransparentBackground; } }
        private CheckBoxProperty _TransparentBackground = new CheckBoxProperty(CheckBoxTypes.TRANSPARENT_BACKGROUND);
        public VisibilityBoolLogicProperty VisibilityProp { get; private set; }
        #region window properties
        protected ObservableCollection<PropertiesControlVM> _Properties = new ObservableCollection<PropertiesControlVM>();

        public bool IsInReport { get { return childWindowContext.IsInReport; } }
        protected bool IsMoving
        {
            get
            {
                return _IsMoving;
            }
            set
            {
                _IsMoving = value;
            }
        }

        public LicensePermissions CurrentPermissions
        {
            get
            {
                return childWindowContext.AppLicensing.CurrentPermissions;
            }
        }

        public void SelectThisWindow()
        {
            // Without a parent the window never becomes the active element.
            if (WorkflowParent != null)
            {
                childWindowContext.TheAppContext.ActiveElement = this;
            }
        }

        public void GetWindowHelp()
        {
            SelectThisWindow();
            childWindowContext.TheAppContext.MakeChildWindowRequest(this, ChildWindowRequestType.HelpRequest);
        }

        public void GetWindowProperties()
        {
            SelectThisWindow();
            childWindowContext.TheAppContext.MakeChildWindowRequest(this, ChildWindowRequestType.PropertiesRequest);
        }

        protected override void DisposeManaged()
        {
            base.DisposeManaged();

            // After base disposal the collections and the parent are released; Properties and
            // WorkflowParent read null afterwards.
            _Properties = null;
            Properties = null;
            WorkflowParent = null;
        }

        public string ElementName
        {
            // Localizes the name of the ItemType enum value.
            get { return Localizer.LOC(this.ItemType.ToString()); }
        }

        public DataHistoryReportPageBase WorkflowParent
        {
            get;
            private set;
        }

        private void SubTypeProps_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change of the selected subtype retitles the chart, replacing any title set by
            // the user or by restore data; help is rebuilt on every property change of
            // SubTypeProps.
            if (e.PropertyName == "SelectedSubType")
            {
                ChartTitle = GetTitleOnSubTypeChange(SubTypeProps.SelectedSubType);
            }
            SetHelp();
        }

        #region help

        private void SetHelp()
        {
            // Takes the first help entry for this window type; when none exists an empty entry
            // carrying only the type is built, so GetChildHelp never receives null.
            ChildWindowHelpContent_XML help = this.childWindowContext.TheAppContext.AppHelp.ChildWindowsHelp.FirstOrDefault(
                x => x.ItemType == ItemType);

            if (help == null)
            {
                help = new ChildWindowHelpContent_XML() { ItemType = ItemType };
            }

            _Help = ChildWindowHelpContent.GetChildHelp(help, SubTypeProps.SelectedSubType);
            // Help has no setter, so its change is announced by hand.
            this.OnPropertyChanged("Help");
        }
        #endregion help

        protected virtual string GetTitleOnSubTypeChange(ChartSubType newSubType)
        {
            // The default title is the localized subtype name; subclasses may override this to
            // build another.
            return Localizer.LOC(newSubType.ToString());
        }
        #endregion window properties

        private bool _Active = false;
        /// <summary>
        /// Specifies is this currently the Active child. 
        /// </summary>
        public bool Active
        {
            get
            {
                return _Active;
            }
            set
            {
                if (_Active != value)
                {
                    _Active = value;
                    OnPropertyChanged("Active");
                }
            }
        }

        private ChildWindowHelpContent _Help = null;
        public IHelpContent Help
        {
            get { return _Help; }
        }

        private bool _IsMoving = false;

        private bool _InRestore = false;

        public ChildWindowTypes ItemType { get; private set; }

        #region xml administration

        public virtual void RestoreChildWindow2(ChildWindowSaved restoreData)
        {
            RestoreLocalData(restoreData);
        }

        private void RestoreLocalData(ChildWindowSaved restoreData)
        {
            // InRestore is virtual, so subclasses can react to the start and end of a restore. A
            // null restoreData only toggles the flag. Visibility, chart source and transparent
            // background are restored only in Init, not here.
            InRestore = true;
            if (restoreData != null)
            {
                BaseProps.RestoreData(restoreData);
                SubTypeProps.RestoreData(restoreData);
                RunTypeProp.RestoreData(restoreData);
                ToolTipProps.RestoreData(restoreData);

                // The saved title is applied after the subtype restore, so it overrides the
                // subtype title; an empty saved value is ignored by the ChartTitle setter.
                ChildWindowSavedProperty csp = restoreData.Properties.FindNode(CHARTITLE_KEY);
                if (csp != null)
                {
                    ChartTitle = csp.Value;
                }
            }
            InRestore = false;
        }

        /// <summary>
        /// Returns all information necessary to create the ChildWindowRestoreData class. 
        /// Also used in saving. 
        /// </summary>
        /// <returns></returns>
        public virtual ChildWindowSaved GetXMLData()
        {
            // Geometry comes from BaseProps, then the title, then each collected property writes
            // its own data; UpdateXML_SaveData runs last so a subclass can add to or change what
            // was written.
            ChildWindowSaved cwxml = new ChildWindowSaved();
            cwxml.ItemType = this.ItemType;
            cwxml.Left = BaseProps.Left;
            cwxml.Top = BaseProps.Top;
            cwxml.Width = BaseProps.ChildWidth;
            cwxml.Height = BaseProps.ChildHeight;
            cwxml.ZIndex = BaseProps.ChildZIndex;
            cwxml.ItemType = this.ItemType;
            cwxml.Properties.AddNode(CHARTITLE_KEY, ChartTitle);
            foreach (PropertiesControlVM pcvm in _Properties)
            {
                pcvm.SaveData(cwxml);
            }
            UpdateXML_SaveData(cwxml);
            return cwxml;
        }

        /// <summary>
        /// Used by subclasses to write to xml.
        /// </summary>
        /// <param name="savedData"></param>
        protected virtual void UpdateXML_SaveData(ChildWindowSaved savedData)
        {
        }
        #endregion xml administration

        /// <summary>
        /// Returns the top level workflow containing this window.
        /// </summary>
        public Workflow ContainingWorkflow
        {
            get
            {
                // Climbs the Parent chain to the root component and returns it as a Workflow, or
                // null when the root is another kind of component; WorkflowParent must not be null
                // here.
                WorkflowComponent h = WorkflowParent;
                while (h.Parent != null)
                {
                    h = h.Parent;
                }

                return h as Workflow;
            }
        }

        public void CloseWindow()
        {
            // A window without a parent history, or with locked base properties, is not closed;
            // otherwise the active element is cleared before the history removes the window.
            if (childWindowContext.ParentHistory == null || BaseProps.IsLocked)
            {
                return;
            }
            
            childWindowContext.TheAppContext.ActiveElement = null;
            childWindowContext.ParentHistory.RemoveChildWindow(this);
        }

        public void BringToFront()
        {
            childWindowContext.TheAppContext.MakeChildWindowRequest(this, ChildWindowRequestType.SendToFront);
        }

        public void SendToBack()
        {
            childWindowContext.TheAppContext.MakeChildWindowRequest(this, ChildWindowRequestType.SendToBack);
        }

        public string HelpString { get; private set; }

        /// <summary>
        /// Activation only toggles Active, which raises its change event only when the value
        /// differs.
        /// </summary>
        public virtual void Activate()
        {
            this.Active = true;
        }

        public virtual void Deactivate()
        {
            this.Active = false;
        }

        #region restore data functions
        protected virtual bool InRestore
        {
            get
            {
                return _InRestore;
            }
            set
            {
                _InRestore = value;
            }
        }
        #endregion restore data functions
        protected string _chartTitle = null;
        public virtual String ChartTitle
        {
            get
            {
                return _chartTitle;
            }
            set
            {
                if (_chartTitle != value)
                {
                    // Null or empty titles are not stored, yet the change event still fires; for
                    // example, setting an empty string over the title Gamma keeps Gamma and raises
                    // ChartTitle.
                    if (string.IsNullOrEmpty(value))
                    {
                        //do nothing.
                    }
                    else
                    {
                        _chartTitle = value;
                    }
                    OnPropertyChanged(CHARTITLE_KEY);
                }
            }
        }

        /// <summary>
        /// Context supplied at construction; many members reach the application context, licensing
        /// and parent history through it.
        /// </summary>
        protected ChildWindowBaseVM childWindowContext;
        #endregion General

        /// <summary>
        /// Registered as a SimpleDependencyProperty so Init can bind it to the parent workflow's
        /// design mode; IsInDesignMode reads and writes through it.
        /// </summary>
        public static readonly SimpleDependencyProperty IsInDesignModeProperty = SimpleDependencyProperty.Register(
            "IsInDesignMode",
            typeof(bool),
            typeof(ChildWindow),
            null,
            null,
            false);

        public bool IsInDesignMode
        {
            get { return (bool)GetValue(IsInDesignModeProperty); }
            set { SetValue(IsInDesignModeProperty, value); }
        }
    }
}
