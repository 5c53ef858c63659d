using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Cal.CalDB;
using AppContext = CalMAN_Workflow.AppContext;

namespace CalUI
{
    /// <summary>
    /// Interaction logic for the NewEditCalibrator Control: the technician who runs a session, made
    /// new or edited.
    /// </summary>
    public partial class NewEditCalibrator : UserControl, IDB_Control, INotifyPropertyChanged
    {
        /// <summary>
        /// Standard CLR property change event handler.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Event handler for the ModeChange event of this control.
        /// </summary>
        public event CalibrationModeChangeHandler ModeChangeRequest;

        /// <summary>
        /// Starts as an empty wrapper so bindings have a target before any data context arrives.
        /// </summary>
        private EditableCalibrator _CurrentCalibrator = new EditableCalibrator();

        /// <summary>
        /// Constructor for the NewEditCalibrator instance
        /// </summary>
        public NewEditCalibrator()
        {
            InitializeComponent();
            this.DataContextChanged += new DependencyPropertyChangedEventHandler(NewEditCalibrator_DataContextChanged);
        }

        void NewEditCalibrator_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            OnPropertyChanged("CalDB");
            SetCalibrator();
        }

        /// <summary>
        /// Gets/sets the current EditableCalibrator object being edited.
        /// </summary>
        public EditableCalibrator CurrentCalibrator
        {
            get
            {
                return _CurrentCalibrator;
            }
            set
            {
                if (value != _CurrentCalibrator)
                {
                    _CurrentCalibrator = value;
                    OnPropertyChanged("CurrentCalibrator");
                }
            }
        }

        private CalibrationDB_Control_State _ControlState;

        /// <summary>
        /// Gets/sets the control state for this control.
        /// </summary>
        public CalibrationDB_Control_State ControlState
        {
            get
            {
                return _ControlState;
            }
            set
            {
                if (value != _ControlState)
                {
                    _ControlState = value;
                    this.SetCalibrator();
                    OnPropertyChanged("ControlState");
                }
            }
        }

        /// <summary>
        /// Gets the calibration database source from the datacontext.
        /// </summary>
        public ICalDB_Source CalDB
        {
            get
            {
                if (this.DataContext is AppContext)
                    return (this.DataContext as AppContext).CalDB;
                else
                    return null;
            }
        }

        /// <summary>
        /// Edit mode wraps the technician of the active session; any other state, or no database,
        /// gives a blank technician.
        /// </summary>
        void SetCalibrator()
        {
            if (CalDB != null && ControlState == CalibrationDB_Control_State.Edit)
            {
                CurrentCalibrator = new EditableCalibrator((this.DataContext as AppContext).ActiveCalibrationSession.Calibrator);
            }
            else
            {
                CurrentCalibrator = new EditableCalibrator();
            }
        }

        private void OnModeChangeRequest(CalibrationDB_Window_Mode newMode, CalibrationDB_Result_Message message, ICalibrator newCalibrator)
        {
            CalibrationModeChangeHandler handler = ModeChangeRequest;
            if (handler != null) handler(this, new CalibrationModeChangeEventArgs(newMode) { ResultMessage = message, TargetStateObj = newCalibrator });
        }

        /// <summary>
        /// Cal-BASE Binding Pattern OnPropertyChanged Invocation Implementation.
        /// </summary>
        /// <param name="propertyName"></param>
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Adds a new technician to the database and makes it the active session's technician.
        /// </summary>
        private void Create_Record(object sender, RoutedEventArgs e)
        {
            ICalibrator newCalibrator = null;
            if (CalDB != null)
            {
                newCalibrator = CalDB.AddCalibrator(CurrentCalibrator.Name, CurrentCalibrator.Notes, CurrentCalibrator.Email, CurrentCalibrator.Phone);
                (this.DataContext as AppContext).ActiveCalibrationSession.Calibrator = newCalibrator;
            }

            this.OnModeChangeRequest(CalibrationDB_Window_Mode.LastMode,
                                     CalibrationDB_Result_Message.DB_Created,
                                     newCalibrator);
        }

        /// <summary>
        /// Cancels adding or editing a technician.
        /// </summary>
        private void Cancel(object sender, RoutedEventArgs e)
        {
            this.OnModeChangeRequest(CalibrationDB_Window_Mode.LastMode,
                                     CalibrationDB_Result_Message.DB_Cancled, null);
        }

        /// <summary>
        /// Saves any edits to the technician being edited.
        /// </summary>
        private void Save_Edits(object sender, RoutedEventArgs e)
        {
            if (CurrentCalibrator.Original != null)
            {
                CurrentCalibrator.Save();
            }
            this.OnModeChangeRequest(CalibrationDB_Window_Mode.LastMode,
                                     CalibrationDB_Result_Message.DB_Saved, null);
        }

        /// <summary>
        /// An EditableCalibrator is edited; anything else (a New request) gives a blank technician.
        /// </summary>
        /// <param name="state">The EditableCalibrator to edit.</param>
        public void SetTargetToState(object state)
        {
            if (state is EditableCalibrator)
            {
                this.CurrentCalibrator = state as EditableCalibrator;
            }
            else
            {
                this.CurrentCalibrator = new EditableCalibrator();
            }
        }
    }
}
