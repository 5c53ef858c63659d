using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Cal.CalDB;
using CalMAN_Workflow;
using AppContext = CalMAN_Workflow.AppContext;

namespace CalUI
{
    /// <summary>
    /// Interaction logic for the NewEditClient Control.
    /// </summary>
    public partial class NewEditClient : UserControl, IDB_Control, INotifyPropertyChanged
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
        private EditableClient _CurrentIdentity = new EditableClient();
        /// <summary>
        /// Constructor for the NewEditClient instance
        /// </summary>
        public NewEditClient()
        {
            InitializeComponent();
            this.DataContextChanged += new DependencyPropertyChangedEventHandler(NewEditIdentity_DataContextChanged);
        }

        void NewEditIdentity_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            OnPropertyChanged("CalDB");
            SetClient();
        }


        /// <summary>
        /// Gets/sets the current EditableClient object being edited.
        /// </summary>
        public EditableClient CurrentIdentity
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
                    this.SetClient();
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

        void SetClient()
        {
            if (CalDB != null && ControlState == CalibrationDB_Control_State.Edit)
            {
                    // Edit mode wraps CalDB.SelectedClient; any other state, or no database,
                    // replaces unsaved edits with a blank client.
                    CurrentIdentity = new EditableClient(CalDB.SelectedClient);
            }
            else
            {
                CurrentIdentity = new EditableClient();
            }
        }

        private void OnModeChangeRequest(CalibrationDB_Window_Mode newMode, CalibrationDB_Result_Message message, IClient newClient)
        {
            CalibrationModeChangeHandler handler = ModeChangeRequest;
            if (handler != null) handler(this, new CalibrationModeChangeEventArgs(newMode) { ResultMessage = message, TargetStateObj = newClient });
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
        /// Datatableinlay event handler. Adds a new Client to the database and makes it the active session's client.
        /// </summary>
        private void Create_Record(object sender, RoutedEventArgs e)
        {
            // newClient stays null without a database, and DB_Created is still reported with it.
            IClient newClient = null;
            if (CalDB != null)
            {
                newClient = CalDB.AddClient(CurrentIdentity.Name, CurrentIdentity.Notes, CurrentIdentity.Email, CurrentIdentity.Address);

                //It'll be annoying if you create a client and you have to make another client to add the location.
                if (this.DataContext is AppContext)
                        (this.DataContext as AppContext).ActiveCalibrationSession.Client = newClient;
            }
            
            this.OnModeChangeRequest(CalibrationDB_Window_Mode.LastMode, 
                                     CalibrationDB_Result_Message.DB_Created, 
                                     newClient);
        }
        /// <summary>
        /// Datatableinlay event handler. Cancels adding a new Client.
        /// </summary>
        private void Cancel(object sender, RoutedEventArgs e)
        {
            this.OnModeChangeRequest(CalibrationDB_Window_Mode.LastMode,
                                     CalibrationDB_Result_Message.DB_Cancled, null);
        }

        /// <summary>
        /// Datatableinlay event handler. Saves any edits to existing Client selected.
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
        /// Gets objects to set the target for this control. This control accepts an EditableClient to populate Current identity with;
        /// anything else (a New request) gives a blank client, so a second New does not start from the last one.
        /// </summary>
        /// <param name="state">The EditableClient to edit.</param>
        public void SetTargetToState(object state)
        {
            if (state is EditableClient)
            {
                this.CurrentIdentity = state as EditableClient;
            }
            else
            {
                this.CurrentIdentity = new EditableClient();
            }
        }
    }
}
