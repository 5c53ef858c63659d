/*
 * Sets up a calibration session: it holds a TemporaryCalibration, lets the user pick its identity,
 * calibrator, client, location, workstation and display, and then either starts a workflow with it
 * or writes it back to the AppContext. When an AppContext becomes the data context, the handler
 * builds the menu view model, preselects a workflow and resolves the calibration through
 * SetCurrentCalibration. SetCurrentCalibration reuses a static cached calibration while one is
 * set. The New and Edit buttons raise ModeChangeRequest with a mode, a state and an object for the
 * database sub-screen, and results come back through SetTargetToState. Starting, cancelling and
 * saving clear the cache before leaving.
 */
using Cal.CalDB;
using Cal.CalIO;

using CalMAN_Workflow;
using AppContext = CalMAN_Workflow.AppContext;

using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace CalUI
{
  /// <summary>
  /// Interaction logic for NewEditSession.xaml
  /// </summary>
  public partial class NewEditSession : UserControl, IDB_Control, INotifyPropertyChanged
  {
    public event PropertyChangedEventHandler PropertyChanged;
    public event CalibrationModeChangeHandler ModeChangeRequest;

    public MainMenuControlVM MenuVM
    {
      get;
      private set;
    }

    public NewEditSession()
    {
      this.InitializeComponent();
      // Everything the control shows depends on the AppContext, so the work waits for the data
      // context rather than running in the constructor.
      this.DataContextChanged += this.NewEditSessionControl_DataContextChanged;
    }
    
    /// <summary>
    /// Data contexts that are not an AppContext are ignored. A workflow is preselected only when
    /// none is selected yet: the item whose Info.Path equals the saved LastWorkflowPath, or else
    /// the first item. Items with a null Info are filtered out before their Path is read.
    /// </summary>
    private void NewEditSessionControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      if (this.DataContext is AppContext context)
      {
        this.MenuVM = new MainMenuControlVM(context);
        if (this.SelectedWorkflow == null)
        {
          this.SelectedWorkflow = this.MenuVM.WorkflowMenuItems
            .Where(workflow => workflow.Info != null)
            .FirstOrDefault(workflow => 
              workflow.Info.Path == context.CurrentAppSettings.UI_Preferences.LastWorkflowPath);
          if (this.SelectedWorkflow == null)
          {
            this.SelectedWorkflow = this.MenuVM.WorkflowMenuItems.FirstOrDefault();
          }
        }
        // MenuVM's private setter raises no notification, so it is raised here after assignment.
        this.OnPropertyChanged("MenuVM");

        // This runs before CalDB is assigned below, so SetCurrentCalibration reads the database
        // through the AppContext directly.
        this.SetCurrentCalibration();
        this.CalDB = context.CalDB;
        this.LicensedFeatures = context.LicensedFeatures;
        this.OnPropertyChanged("CalDB");
        this.OnPropertyChanged("LicensedFeatures");
      }
    }

    public ICalDB_Source CalDB { get; private set; }

    public ApplicationLicensing LicensedFeatures { get; private set; }

    private CalibrationDB_Control_State _ControlState;
    /// <summary>
    /// A change re-resolves the calibration, but while the static cache is set that only hands back
    /// the cached object, so switching between New and Edit then does not rebuild it.
    /// </summary>
    public CalibrationDB_Control_State ControlState
    {
      get
      { return this._ControlState; }
      set
      {
        if (value != this._ControlState)
        {
          this._ControlState = value;
          this.SetCurrentCalibration();
          this.OnPropertyChanged(nameof(this.ControlState));
        }
      }
    }

    /// <summary>
    /// This static variable is used to persist the calibration being edited through transitions
    /// to and from the calibration database UI.
    /// </summary>
    private static TemporaryCalibration PersistedCalibration = null;

    /// <summary>
    /// The cache wins when set. Otherwise, in Edit state with an AppContext, a TemporaryCalibration
    /// is built from the active session. In any other state it takes the database default. Both of
    /// those results are cached. Without an AppContext, the non-Edit branch makes an empty
    /// calibration that is not cached, and the Edit branch leaves CurrentCalibration unchanged.
    /// </summary>
    private void SetCurrentCalibration()
    {
      if (NewEditSession.PersistedCalibration == null)
      {
        var pv = this.DataContext as AppContext;
        if (this.ControlState == CalibrationDB_Control_State.Edit)
        {
          // copy the current calibration
          if (pv != null)
          {
            this.CurrentCalibration = new TemporaryCalibration(pv.ActiveCalibrationSession);
            NewEditSession.PersistedCalibration = this.CurrentCalibration;
          }
        }
        else
        {
          if (pv != null)
          {
            this.CurrentCalibration = pv.CalDB.GetDefaultTempCalibration();
            NewEditSession.PersistedCalibration = this.CurrentCalibration;
          }
          else
          {
            this.CurrentCalibration = new TemporaryCalibration();
          }
        }
      }
      else
      {
        this.CurrentCalibration = NewEditSession.PersistedCalibration;
      }
    }

    TemporaryCalibration _CurrentCalibration;
    public TemporaryCalibration CurrentCalibration
    {
      get { return this._CurrentCalibration; }
      set
      {
        // The Selected* properties read through this calibration, so a new one must refresh all
        // three of them as well as itself.
        if (value != this._CurrentCalibration)
        {
          this._CurrentCalibration = value;
          this.OnPropertyChanged(nameof(this.CurrentCalibration));
          this.OnSelectionChanged();
        }
      }
    }

    /// <summary>
    /// The session's location, picked from its client's locations. A picked location brings its
    /// selected (or first) workstation; null, as a list without the current item gives, and the
    /// current location are ignored.
    /// </summary>
    public IClientLocation SelectedLocation
    {
      get { return this.CurrentCalibration == null ? null : this.CurrentCalibration.Location; }
      set
      {
        // Null, the current location and a missing calibration are all rejected here, before any
        // cascade to workstation and display.
        if (value != null && this.CurrentCalibration != null && value != this.CurrentCalibration.Location)
        {
          this.CurrentCalibration.Location = value;
          IWorkstation workstation = value.SelectedWorkstation ?? value.Workstations.FirstOrDefault();
          if (workstation != null)
          {
            this.SelectedWorkstation = workstation;
          }
          this.OnPropertyChanged(nameof(this.SelectedLocation));
        }
      }
    }

    /// <summary>
    /// The session's workstation, picked from its location's workstations; it brings its selected
    /// (or first) display.
    /// </summary>
    public IWorkstation SelectedWorkstation
    {
      get { return this.CurrentCalibration == null ? null : this.CurrentCalibration.Workstation; }
      set
      {
        if (value != null && this.CurrentCalibration != null && value != this.CurrentCalibration.Workstation)
        {
          this.CurrentCalibration.Workstation = value;
          IDisplays display = value.SelectedDisplay ?? value.Displays.FirstOrDefault();
          if (display != null)
          {
            this.SelectedDisplay = display;
          }
          this.OnPropertyChanged(nameof(this.SelectedWorkstation));
        }
      }
    }

    /// <summary>
    /// The session's display, picked from its workstation's displays.
    /// </summary>
    public IDisplays SelectedDisplay
    {
      get { return this.CurrentCalibration == null ? null : this.CurrentCalibration.Display; }
      set
      {
        if (value != null && this.CurrentCalibration != null && value != this.CurrentCalibration.Display)
        {
          this.CurrentCalibration.Display = value;
          this.OnPropertyChanged(nameof(this.SelectedDisplay));
        }
      }
    }

    /// <summary>
    /// Setters skip notification when a value is unchanged, and other paths write to the
    /// calibration directly, so this refreshes all three bindings at once.
    /// </summary>
    private void OnSelectionChanged()
    {
      this.OnPropertyChanged(nameof(this.SelectedLocation));
      this.OnPropertyChanged(nameof(this.SelectedWorkstation));
      this.OnPropertyChanged(nameof(this.SelectedDisplay));
    }

    /// <summary>
    /// Applies the object handed back by a database sub-screen. One object may match several
    /// interfaces, and each match sets its slot. A client brings its selected (or first) location,
    /// a location its workstation and a workstation its display, where they have one. A null state
    /// re-resolves the calibration instead.
    /// </summary>
    public void SetTargetToState(object state)
    {
      // A null state means the sub-screen returned nothing, so the calibration is re-resolved,
      // normally from the cache.
      if (state != null)
      {
        if (state is TemporaryCalibration calibration)
        {
          this.CurrentCalibration = calibration;
        }

        // With no calibration there is nowhere to put the parts, so every non-calibration state is
        // dropped.
        if (this.CurrentCalibration != null)
        {
          if (state is IIdentity identity )
          {
            this.CurrentCalibration.Identity = identity;
          }

          if (state is ICalibrator calibrator )
          {
            this.CurrentCalibration.Calibrator = calibrator;
          }

          if (state is IClient client )
          {
            this.CurrentCalibration.Client = client;
            // For example, a client with no selected location and Locations [A, B] selects A, and
            // A's workstation and that workstation's display follow through the setters.
            this.SelectedLocation = client.SelectedLocation ?? client.Locations.FirstOrDefault();
          }

          if (state is IClientLocation location )
          {
            this.SelectedLocation = location;
          }

          if (state is IWorkstation workstation)
          {
            this.SelectedWorkstation = workstation;
          }

          if (state is IDisplays display )
          {
            this.SelectedDisplay = display;
          }
          // Identity, calibrator and client are written to the calibration without notification,
          // so the bindings are refreshed here.
          this.OnSelectionChanged();
        }
      }
      else
      {
        this.SetCurrentCalibration();
      }
    }

    private void IdentityNew(object sender, RoutedEventArgs e)
    {
      // New requests for identity, calibrator and client pass no object. Edit requests wrap the
      // current item in an editable copy for the sub-screen.
      this.OnModeChangeRequest(CalibrationDB_Window_Mode.IdentityMode, CalibrationDB_Control_State.New, CalibrationDB_Result_Message.DB_NoMessage, null);
    }

    private void IdentityEdit(object sender, RoutedEventArgs e)
    {
      this.OnModeChangeRequest(CalibrationDB_Window_Mode.IdentityMode, CalibrationDB_Control_State.Edit, CalibrationDB_Result_Message.DB_NoMessage, new EditableIdentity(this.CurrentCalibration.Identity));
    }

    private void CalibratorNew(object sender, RoutedEventArgs e)
    {
      this.OnModeChangeRequest(CalibrationDB_Window_Mode.CalibratorMode, CalibrationDB_Control_State.New, CalibrationDB_Result_Message.DB_NoMessage, null);
    }

    private void CalibratorEdit(object sender, RoutedEventArgs e)
    {
      this.OnModeChangeRequest(CalibrationDB_Window_Mode.CalibratorMode, CalibrationDB_Control_State.Edit, CalibrationDB_Result_Message.DB_NoMessage, new EditableCalibrator(this.CurrentCalibration.Calibrator));
    }

    private void ClientNew(object sender, RoutedEventArgs e)
    {
      this.OnModeChangeRequest(CalibrationDB_Window_Mode.ClientMode, CalibrationDB_Control_State.New, CalibrationDB_Result_Message.DB_NoMessage, null);
    }

    private void ClientEdit(object sender, RoutedEventArgs e)
    {
      this.OnModeChangeRequest(CalibrationDB_Window_Mode.ClientMode, CalibrationDB_Control_State.Edit, CalibrationDB_Result_Message.DB_NoMessage, new EditableClient(this.CurrentCalibration.Client));
    }

    private void LocationNew(object sender, RoutedEventArgs e)
    {
      // New location, workstation and display requests pass the current parent item that the new
      // entry would belong to.
      this.OnModeChangeRequest(CalibrationDB_Window_Mode.LocationMode, CalibrationDB_Control_State.New, CalibrationDB_Result_Message.DB_NoMessage, this.CurrentCalibration.Client);
    }

    private void LocationEdit(object sender, RoutedEventArgs e)
    {
      this.OnModeChangeRequest(CalibrationDB_Window_Mode.LocationMode, CalibrationDB_Control_State.Edit, CalibrationDB_Result_Message.DB_NoMessage, new EditableClientLocation(this.CurrentCalibration.Location));
    }

    private void WorkstationNew(object sender, RoutedEventArgs e)
    {
      this.OnModeChangeRequest(CalibrationDB_Window_Mode.WorkstationMode, CalibrationDB_Control_State.New, CalibrationDB_Result_Message.DB_NoMessage, this.CurrentCalibration.Location);
    }

    private void WorkstationEdit(object sender, RoutedEventArgs e)
    {
      this.OnModeChangeRequest(CalibrationDB_Window_Mode.WorkstationMode, CalibrationDB_Control_State.Edit, CalibrationDB_Result_Message.DB_NoMessage, new EditableWorkstation(this.CurrentCalibration.Workstation));
    }

    private void DisplayNew(object sender, RoutedEventArgs e)
    {
      this.OnModeChangeRequest(CalibrationDB_Window_Mode.DisplayMode, CalibrationDB_Control_State.New, CalibrationDB_Result_Message.DB_NoMessage, this.CurrentCalibration.Workstation);
    }

    private void DisplayEdit(object sender, RoutedEventArgs e)
    {
      this.OnModeChangeRequest(CalibrationDB_Window_Mode.DisplayMode, CalibrationDB_Control_State.Edit, CalibrationDB_Result_Message.DB_NoMessage, new EditableDisplay(this.CurrentCalibration.Display));
    }

    private void OnModeChangeRequest(CalibrationDB_Window_Mode newMode, CalibrationDB_Control_State newState, CalibrationDB_Result_Message message, Object state)
    {
      // The handler is copied to a local before the null check so that it cannot become null
      // between the check and the call.
      var eh = this.ModeChangeRequest;
      if (eh != null)
      {
        var ev_args = new CalibrationModeChangeEventArgs(newMode, newState, message);
        ev_args.TargetStateObj = state;

        eh(this, ev_args);
      }
    }

    private WorkflowMenuItemInfo _SelectedWorkflow;
    public WorkflowMenuItemInfo SelectedWorkflow
    {
      get { return this._SelectedWorkflow; }
      set
      {
        if (value != this._SelectedWorkflow)
        {
          this._SelectedWorkflow = value;
          this.OnPropertyChanged(nameof(this.SelectedWorkflow));
        }
      }
    }

    /// <summary>
    /// The cache is cleared first, even if the file check below returns early, so a later
    /// re-resolve builds a new calibration instead of reusing this one.
    /// </summary>
    private void StartSessionClick(object sender, RoutedEventArgs e)
    {
      // When we do not come from the control UI we should clean the cache
      PersistedCalibration = null;
      var cal = this.CurrentCalibration;

      if (this.DataContext is AppContext pv)
      {
        if (this.SelectedWorkflow != null)
        {
          string workflowPath = null;
          if(this.SelectedWorkflow != null)
          {
            // The browse entry has no fixed path, so the text box filled by WorkflowBrowse
            // supplies it.
            if (this.SelectedWorkflow.IsBrowse)
            {
              workflowPath = this.browsePathBox.Text;
            }
            else
            {
              workflowPath = this.SelectedWorkflow.Info.Path;
            }
          }
          if (!System.IO.File.Exists(workflowPath))
          {
            // The localized message has its {0} placeholder replaced with the missing path.
            UI_IUserInteraction.ShowUserMessage(CalUI.Util.LOC("WORKFLOW_NOT_FOUND").Replace("{0}", workflowPath), "", System.Windows.Forms.MessageBoxIcon.Asterisk);
            return;
          }

          // The window is asked to close before the calibration becomes the active session and the
          // workflow loads.
          this.OnModeChangeRequest(CalibrationDB_Window_Mode.CloseMainWindow, CalibrationDB_Control_State.New, CalibrationDB_Result_Message.DB_NoMessage, null);

          pv.ActiveCalibrationSession = cal;
          pv.LoadWorkFlowFromFile(workflowPath, WorkflowSaveRestoreTypes.SaveOptionsNone);
        }
      }


    }

    protected void OnPropertyChanged(string propertyName)
    {
      var eh = this.PropertyChanged;
      if (eh != null)
      {
        eh(this, new PropertyChangedEventArgs(propertyName));
      }
    }

    /// <summary>
    /// Closes without writing the calibration to the context.
    /// </summary>
    private void Cancel(object sender, RoutedEventArgs e)
    {
      // When we do not come from the control UI we should clean the cache
      PersistedCalibration = null;
      this.OnModeChangeRequest(CalibrationDB_Window_Mode.CloseMainWindow, CalibrationDB_Control_State.New, CalibrationDB_Result_Message.DB_NoMessage, null);
    }

    private void WorkflowBrowse(object sender, RoutedEventArgs e)
    {
      if (DataContext is AppContext pv)
      {
        // The text box is filled only when the prompt reports success.
        if (pv.WFLoadSave.PromptLoadWorkflowFileName(out string path))
        {
          this.browsePathBox.Text = path;
        }
      }
    }

    /// <summary>
    /// Returns to the previous mode and discards the edits, because the calibration is not written
    /// back.
    /// </summary>
    private void Cancel_Edits(object sender, RoutedEventArgs e)
    {
      // When we do not come from the control UI we should clean the cache
      PersistedCalibration = null;
      this.OnModeChangeRequest(CalibrationDB_Window_Mode.LastMode, CalibrationDB_Control_State.New, CalibrationDB_Result_Message.DB_NoMessage, null);
    }
    private void SaveEdits(object sender, RoutedEventArgs e)
    {
      // When we do not come from the control UI we should clean the cache
      PersistedCalibration = null;
      if (this.DataContext is AppContext pv)
      {
        // The edited calibration replaces the active session before returning to the previous
        // mode.
        pv.ActiveCalibrationSession = this.CurrentCalibration;
      }
      this.OnModeChangeRequest(CalibrationDB_Window_Mode.LastMode, CalibrationDB_Control_State.New, CalibrationDB_Result_Message.DB_NoMessage, null);
    }
  }
}
