/*
 * Backs a form that either creates a location under a client or edits the database's selected
 * location. The edited fields live in an EditableClientLocation until a button commits them. A
 * change of DataContext or of ControlState reloads that copy through SetClient: Edit mode copies
 * the selected client's selected location, and any other state starts blank. SetTargetToState
 * supplies the parent client used for creation, and each button raises ModeChangeRequest with
 * LastMode and a result message so the host can switch away.
 */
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
    /// Interaction logic for NewEditClientLocation.xaml
    /// </summary>
    public partial class NewEditClientLocation : UserControl, IDB_Control, INotifyPropertyChanged
    {
        /// <summary>
        /// Parent that Create_Record adds to. It is set only by SetTargetToState and stays null
        /// unless the state passed there is an IClient; while it is null, creating adds nothing.
        /// </summary>
        IClient ParentClient = null;
        public event PropertyChangedEventHandler PropertyChanged;
        public event CalibrationModeChangeHandler ModeChangeRequest;

        private EditableClientLocation _CurrentIdentity = new EditableClientLocation();

        public NewEditClientLocation()
        {
            InitializeComponent();
            this.DataContextChanged += new DependencyPropertyChangedEventHandler(NewEditIdentity_DataContextChanged);
        }

        /// <summary>
        /// CalDB is computed from DataContext, so a new DataContext raises CalDB's change and then
        /// rebuilds the edit copy.
        /// </summary>
        void NewEditIdentity_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            OnPropertyChanged("CalDB");
            SetClient();
        }


        public EditableClientLocation CurrentIdentity
        {
            get
            {
                return _CurrentIdentity;
            }
            set
            {
                // This is a reference comparison: assigning the same instance raises nothing,
                // while any freshly built copy always raises a change.
                if (value != _CurrentIdentity)
                {
                    _CurrentIdentity = value;
                    OnPropertyChanged("CurrentIdentity");
                }
            }
        }

        private CalibrationDB_Control_State _ControlState;
        public CalibrationDB_Control_State ControlState
        {
            get
            {
                return _ControlState;
            }
            set
            {
                // A repeated value is ignored. A new value reloads CurrentIdentity before
                // ControlState's own change is raised.
                if (value != _ControlState)
                {
                    _ControlState = value;
                    this.SetClient();
                    OnPropertyChanged("ControlState");
                }
            }
        }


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
                AppContext context = this.DataContext as AppContext;
                if (context != null)
                {
                    // If the selected client has no selected location, the constructor receives
                    // null and yields a blank copy whose Original is null.
                    CurrentIdentity = new EditableClientLocation(CalDB.SelectedClient.SelectedLocation);
                }
            }
            else
            {
                CurrentIdentity = new EditableClientLocation();
            }
        }

        private void OnModeChangeRequest(CalibrationDB_Window_Mode newMode, CalibrationDB_Result_Message message, IClientLocation newLoc)
        {
            CalibrationModeChangeHandler handler = ModeChangeRequest;
            if (handler != null) handler(this, new CalibrationModeChangeEventArgs(newMode) { ResultMessage = message, TargetStateObj = newLoc });
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Datatableinlay event handler. Adds a new location to the parent client and selects it.
        /// </summary>
        private void Create_Record(object sender, RoutedEventArgs e)
        {
            IClientLocation clientLoc = null;
            if (ParentClient != null)
            {
                // The new location also becomes the parent's selected location.
                clientLoc = ParentClient.AddLocation(CurrentIdentity.Name, CurrentIdentity.Notes, CurrentIdentity.Address);
                ParentClient.SelectedLocation = clientLoc;

            }
            
            // This is raised even when no parent was set, in which case the target object passed
            // with DB_Created is null.
            this.OnModeChangeRequest(CalibrationDB_Window_Mode.LastMode, 
                                     CalibrationDB_Result_Message.DB_Created, 
                                     clientLoc);
        }
        /// <summary>
        /// Datatableinlay event handler. Cancels adding a new location to the parent client.
        /// </summary>
        private void Cancel(object sender, RoutedEventArgs e)
        {
            this.OnModeChangeRequest(CalibrationDB_Window_Mode.LastMode,
                                     CalibrationDB_Result_Message.DB_Cancled, null);
        }

        private void Save_Edits(object sender, RoutedEventArgs e)
        {
            // Only a copy built from an existing location has an Original to write back. A blank
            // copy saves nothing, yet DB_Saved is still reported.
            if (CurrentIdentity.Original != null)
            {
                CurrentIdentity.Save();
            }
            this.OnModeChangeRequest(CalibrationDB_Window_Mode.LastMode,
                                     CalibrationDB_Result_Message.DB_Saved, null);
        }



        public void SetTargetToState(object state)
        {
            if (state is EditableClientLocation)
            {
                this.CurrentIdentity = state as EditableClientLocation;
            }
            else
            {
                this.CurrentIdentity = new EditableClientLocation();
            }

            // This runs after the identity is chosen. An IClient state therefore both sets the
            // parent and leaves a blank location to fill in, while any state that is not an
            // IClient, null included, sets the parent to null.
            this.ParentClient = state as IClient;
        }
    }
}
