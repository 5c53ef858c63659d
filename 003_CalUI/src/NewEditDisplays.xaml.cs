/*
 * Creates or edits a display record under a workstation, using EditableDisplay as a detached copy
 * of the display's fields. In Edit state the control loads the display selected through the
 * database's client, location and workstation chain; otherwise it starts from a blank record.
 * SetTargetToState supplies either an EditableDisplay to edit or the workstation that new displays
 * are added to. Create, save and cancel each raise ModeChangeRequest back to the last mode, with a
 * result message.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Cal.CalDB;
using CalMAN_Workflow;

namespace CalUI
{
    /// <summary>
    /// Interaction logic for NewEditDisplays.xaml
    /// </summary>
    public partial class NewEditDisplays : UserControl, IDB_Control, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public event CalibrationModeChangeHandler ModeChangeRequest;

        /// <summary>
        /// Receives new displays. It is set only by SetTargetToState and is non-null only when the
        /// state passed in is an IWorkstation.
        /// </summary>
        IWorkstation ParentWorkstation;


        private EditableDisplay _CurrentRecord = new EditableDisplay();

        public NewEditDisplays()
        {
            InitializeComponent();
            this.DataContextChanged += new DependencyPropertyChangedEventHandler(NewEditIdentity_DataContextChanged);
        }

        /// <summary>
        /// CalDB is computed from DataContext, so it is announced on each change before the record
        /// is rebuilt for the new context.
        /// </summary>
        void NewEditIdentity_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            OnPropertyChanged("CalDB");

            SetCalibrator();
        }

        public EditableDisplay CurrentRecord
        {
            get { return _CurrentRecord; }
            set
            {
                if (value != _CurrentRecord)
                {
                    _CurrentRecord = value;
                    OnPropertyChanged("CurrentRecord");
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
                if (value != _ControlState)
                {
                    _ControlState = value;
                    // The record is rebuilt for the new state before the state change is
                    // announced.
                    SetCalibrator();
                    OnPropertyChanged("ControlState");
                }
            }
        }

        /// <summary>
        /// Evaluated on each read, and null unless DataContext is an AppContext.
        /// </summary>
        public ICalDB_Source CalDB
        {
            get
            {
                if (DataContext is CalMAN_Workflow.AppContext)
                {
                    return (DataContext as CalMAN_Workflow.AppContext).CalDB;
                }
                return null;
            }
        }

        /// <summary>
        /// In Edit state with a database, wraps the display selected through the client, location
        /// and workstation chain. In any other case it starts a blank record. If no display is
        /// selected, the wrapping constructor leaves the fields null and Row and Col at 0, unlike
        /// the blank defaults.
        /// </summary>
        private void SetCalibrator()
        {

            if (CalDB != null && ControlState == CalibrationDB_Control_State.Edit)
            {
                CalMAN_Workflow.AppContext ApCon = this.DataContext as CalMAN_Workflow.AppContext;


                if (ApCon != null)
                {
                    CurrentRecord = new EditableDisplay(CalDB.SelectedClient.SelectedLocation.SelectedWorkstation.SelectedDisplay);
                }
            }
            else
            {
                CurrentRecord = new EditableDisplay();
            }
        }

        private void OnModeChangeRequest(CalibrationDB_Window_Mode newMode, CalibrationDB_Result_Message message, IDisplays newDisplay)
        {
            CalibrationModeChangeHandler h = ModeChangeRequest;
            if (h != null)
            {
                h(this, new CalibrationModeChangeEventArgs(newMode)
                {
                    ResultMessage = message,
                    TargetStateObj = newDisplay
                });
            }
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler h = PropertyChanged;
            if (h != null)
            {
                h(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Without a parent workstation nothing is added. DB_Created is still raised, with a null
        /// display.
        /// </summary>
        private void Create_Record(object sender, RoutedEventArgs e)
        {
            IDisplays disp = null;

            if (ParentWorkstation != null)
            {
                disp = ParentWorkstation.AddDisplay(CurrentRecord.Manufacturer, CurrentRecord.Model, CurrentRecord.Serial, CurrentRecord.Notes, CurrentRecord.Col, CurrentRecord.Row);
                // Selects the new display on its workstation before the mode change is reported.
                ParentWorkstation.SelectedDisplay = disp;
            }

            OnModeChangeRequest(CalibrationDB_Window_Mode.LastMode, CalibrationDB_Result_Message.DB_Created, disp);
        }

        private void Cancel(object sender, RoutedEventArgs e)
        {
            OnModeChangeRequest(CalibrationDB_Window_Mode.LastMode, CalibrationDB_Result_Message.DB_Cancled, null);
        }

        private void Save_Edits(object sender, RoutedEventArgs e)
        {
            // Only a record that wraps an existing display writes back. For a new record nothing
            // is stored, yet DB_Saved is reported anyway.
            if (CurrentRecord.Original != null)
            {
                CurrentRecord.Save();
            }

            OnModeChangeRequest(CalibrationDB_Window_Mode.LastMode, CalibrationDB_Result_Message.DB_Saved, null);

        }

        /// <summary>
        /// Every call resets ParentWorkstation. Passing an EditableDisplay therefore clears the
        /// workstation, and passing a workstation starts a blank record.
        /// </summary>
        public void SetTargetToState(object state)
        {
            if (state is EditableDisplay)
            {
                CurrentRecord = (EditableDisplay)state;
            }
            else
            {
                CurrentRecord = new EditableDisplay();
            }

            ParentWorkstation = state as IWorkstation;
        }
    }

    /// <summary>
    /// A buffer for display fields. Edits reach the wrapped display only through Save, and these
    /// auto-properties raise no PropertyChanged.
    /// </summary>
    public class EditableDisplay : INotifyPropertyChanged
    {
        public IDisplays Original {get; private set;}

        public string Manufacturer { get; set; }
        public string Model { get; set; }
        public string Serial { get; set; }

        public int Row { get; set; }
        public int Col { get; set; }

        public string Notes { get; set; }
        
        /// <summary>
        /// A new record starts with empty strings, at row 1, column 1, and wraps no display.
        /// </summary>
        public EditableDisplay()
        {
            Manufacturer = "";
            Model = "";
            Serial = "";
            Notes = "";
            Row = 1;
            Col = 1;
            Original = null;
        }

        /// <summary>
        /// A null display leaves every field at its default: strings null, Row and Col 0, and
        /// Original null.
        /// </summary>
        public EditableDisplay(IDisplays display)
        {
            if (display != null)
            {
                Original = display;
                Manufacturer = display.Manufacturer;
                Model = display.Model;
                Serial = display.Serial;
                Row = display.Row;
                Col = display.Col;
                Notes = display.Notes;
            }

        }

        /// <summary>
        /// Copies all six fields onto the wrapped display, then calls SaveChanges on it. For a
        /// record with no original it does nothing.
        /// </summary>
        public void Save()
        {
            if (Original != null)
            {
                Original.Manufacturer = Manufacturer;
                Original.Model = Model;
                Original.Serial = Serial;

                Original.Col = Col;
                Original.Row = Row;
                
                Original.Notes = Notes;

                Original.SaveChanges();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler h = this.PropertyChanged;
            if (h != null)
            {
                h(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
