using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Cal.CalDB;
using AppContext = CalMAN_Workflow.AppContext;

namespace CalUI
{
    /// <summary>
    /// Interaction logic for the NewEditIdentity Control: the calibrating company, made new or edited.
    /// </summary>
    public partial class NewEditIdentity : UserControl, IDB_Control, INotifyPropertyChanged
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
        private EditableIdentity _CurrentIdentity = new EditableIdentity();

        /// <summary>
        /// Constructor for the NewEditIdentity instance
        /// </summary>
        public NewEditIdentity()
        {
            InitializeComponent();
            this.DataContextChanged += new DependencyPropertyChangedEventHandler(NewEditIdentity_DataContextChanged);
        }

        void NewEditIdentity_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            OnPropertyChanged("CalDB");
            SetIdentity();
        }

        /// <summary>
        /// Gets/sets the current EditableIdentity object being edited.
        /// </summary>
        public EditableIdentity CurrentIdentity
        {
            get
            {
                return _CurrentIdentity;
            }
            set
            {
                if (value != _CurrentIdentity)
                {
                    _CurrentIdentity = value;
                    OnPropertyChanged("CurrentIdentity");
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
                    this.SetIdentity();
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
        /// Edit mode wraps the identity of the active session; any other state, or no database,
        /// gives a blank identity.
        /// </summary>
        void SetIdentity()
        {
            if (CalDB != null && ControlState == CalibrationDB_Control_State.Edit)
            {
                CurrentIdentity = new EditableIdentity((this.DataContext as AppContext).ActiveCalibrationSession.Identity);
            }
            else
            {
                CurrentIdentity = new EditableIdentity();
            }
        }

        private void OnModeChangeRequest(CalibrationDB_Window_Mode newMode, CalibrationDB_Result_Message message, IIdentity newIdentity)
        {
            CalibrationModeChangeHandler handler = ModeChangeRequest;
            if (handler != null) handler(this, new CalibrationModeChangeEventArgs(newMode) { ResultMessage = message, TargetStateObj = newIdentity });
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
        /// Adds a new identity to the database and makes it the active session's identity.
        /// </summary>
        private void Create_Record(object sender, RoutedEventArgs e)
        {
            IIdentity newIdentity = null;
            if (CalDB != null)
            {
                newIdentity = CalDB.AddIdentity(CurrentIdentity.Name, CurrentIdentity.Notes, CurrentIdentity.Email, CurrentIdentity.URL, CurrentIdentity.Address);
                (this.DataContext as AppContext).ActiveCalibrationSession.Identity = newIdentity;
            }

            this.OnModeChangeRequest(CalibrationDB_Window_Mode.LastMode,
                                     CalibrationDB_Result_Message.DB_Created,
                                     newIdentity);
        }

        /// <summary>
        /// Cancels adding or editing an identity.
        /// </summary>
        private void Cancel(object sender, RoutedEventArgs e)
        {
            this.OnModeChangeRequest(CalibrationDB_Window_Mode.LastMode,
                                     CalibrationDB_Result_Message.DB_Cancled, null);
        }

        /// <summary>
        /// Saves any edits to the identity being edited.
        /// </summary>
        private void Save_Edits(object sender, RoutedEventArgs e)
        {
            if (CurrentIdentity.Original != null)
            {
                CurrentIdentity.Save();
            }
            this.OnModeChangeRequest(CalibrationDB_Window_Mode.LastMode,
                                     CalibrationDB_Result_Message.DB_Saved, null);
        }

        /// <summary>
        /// An EditableIdentity is edited; anything else (a New request) gives a blank identity.
        /// </summary>
        /// <param name="state">The EditableIdentity to edit.</param>
        public void SetTargetToState(object state)
        {
            if (state is EditableIdentity)
            {
                this.CurrentIdentity = state as EditableIdentity;
            }
            else
            {
                this.CurrentIdentity = new EditableIdentity();
            }
        }
    }
}
