/*
 * Backs a form that creates a workstation under a client location or edits the selected
 * workstation, keeping the edits in an EditableWorkstation until a button commits them.
 * DataContext and ControlState changes reload that copy through SetCalibrator; in Edit mode it
 * copies the selected workstation of the selected location of the selected client. Creation needs
 * a parent location from SetTargetToState. It builds one workstation plus a Rows by Cols grid of
 * displays sharing the edited display's manufacturer, model and serial. Each button ends by
 * raising ModeChangeRequest with LastMode and a result message.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Cal.CalDB;
using CalMAN_Workflow;
using AppContext = CalMAN_Workflow.AppContext;
using CalUI;

namespace CalUI
{
    /// <summary>
    /// Interaction logic for NewEditWorkstation.xaml
    /// </summary>
    public partial class NewEditWorkstation : UserControl, IDB_Control, INotifyPropertyChanged
    {
        /// <summary>
        /// Parent for Create_Record, set only when SetTargetToState receives an IClientLocation.
        /// While it is null, creating adds nothing.
        /// </summary>
        IClientLocation ParentLocation = null;
        public event PropertyChangedEventHandler PropertyChanged;
        public event CalibrationModeChangeHandler ModeChangeRequest;

        private EditableWorkstation _CurrentCalibrator = new EditableWorkstation();
        /// <summary>
        /// Grid size used by Create_Record. Both start at 1, which adds no extra displays.
        /// </summary>
        private int _Rows = 1;
        private int _Cols = 1;

        public NewEditWorkstation()
        {
            InitializeComponent();
            this.DataContextChanged += new DependencyPropertyChangedEventHandler(NewEditIdentity_DataContextChanged);
        }

        /// <summary>
        /// A new DataContext changes what CalDB returns, so its change is raised and the edit copy
        /// is rebuilt.
        /// </summary>
        void NewEditIdentity_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            OnPropertyChanged("CalDB");
            SetCalibrator();
        }


        public EditableWorkstation CurrentCalibrator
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
                    // The new state is stored before SetCalibrator runs, because SetCalibrator
                    // reads ControlState to choose between an edit copy and a blank one.
                    _ControlState = value;
                    this.SetCalibrator();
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

        /// <summary>
        /// Null whenever DataContext is not an AppContext.
        /// </summary>
        public AppContext MainAppContext { get { return (DataContext as AppContext); } }

        void SetCalibrator()
        {
            if (CalDB != null && ControlState == CalibrationDB_Control_State.Edit)
            {
                AppContext context = this.DataContext as AppContext;
                if (context != null)
                {
                    // A null selected workstation gives a blank copy with a null Original, which
                    // Save_Edits then leaves unsaved.
                    CurrentCalibrator = new EditableWorkstation(CalDB.SelectedClient.SelectedLocation.SelectedWorkstation);
                }
            }
            else
            {
                CurrentCalibrator = new EditableWorkstation();
            }
        }

        private void OnModeChangeRequest(CalibrationDB_Window_Mode newMode, CalibrationDB_Result_Message message, IWorkstation newWorkstation)
        {
            CalibrationModeChangeHandler handler = ModeChangeRequest;
            if (handler != null) handler(this, new CalibrationModeChangeEventArgs(newMode) { ResultMessage = message, TargetStateObj = newWorkstation });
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
        /// Datatableinlay event handler. Adds a new workstation to the parent location and selects it.
        /// </summary>
        private void Create_Record(object sender, RoutedEventArgs e)
        {
            IWorkstation newWorkstation = null;
            if (ParentLocation != null)
            {
                // Serial passed to the workstation and to every added display.
                var mfg = CurrentCalibrator.SelectedDisplay.Serial;
                // IsChecked is nullable. Only an explicit true blanks the serial, since null and
                // false both keep it.
                if (multiDisplayCB.IsChecked != null)
                    if (multiDisplayCB.IsChecked.Value)
                    {
                        mfg = "";
                    }

                // Creates the workstation with the edited name, description, manufacturer and
                // model. The selected display set just afterwards is the first of its Displays,
                // and First throws if that list is empty.
                newWorkstation = ParentLocation.AddWorkstation(CurrentCalibrator.Name, CurrentCalibrator.Description,
                                                          CurrentCalibrator.SelectedDisplay.Manufacturer, CurrentCalibrator.SelectedDisplay.Model, mfg, "");
                var skip = true;
                // Walks the grid row by row with columns inner, skipping only cell (1,1). With
                // Rows=2 and Cols=3 that makes five AddDisplay calls, at (2,1), (3,1), (1,2),
                // (2,2) and (3,2). Rows or Cols of 0 or less makes none.
                for (int y = 1; y <= Rows; y++)
                {
                    for (int x = 1; x <= Cols; x++)
                    {
                        if (skip)
                        {
                            skip = false;
                        }
                        else
                        {
                            // Grid positions are 1-based, with x as the column and y as the row.
                            newWorkstation.AddDisplay(CurrentCalibrator.SelectedDisplay.Manufacturer, CurrentCalibrator.SelectedDisplay.Model, mfg, "", x, y);
                        }
                    }
                }

                //Set Display to primary
                newWorkstation.SelectedDisplay = newWorkstation.Displays.First();

                // Trimming runs after the grid is built and before the new workstation becomes the
                // location's selected one.
                ParentLocation.TrimUnusedDefaultWorkstations();
                ParentLocation.SelectedWorkstation = newWorkstation;
            }
            
            // Reports DB_Created with the new workstation, or with null when there was no parent
            // location.
            this.OnModeChangeRequest(CalibrationDB_Window_Mode.LastMode, 
                                     CalibrationDB_Result_Message.DB_Created, 
                                     newWorkstation);
        }
        /// <summary>
        /// Datatableinlay event handler. Cancels adding a new workstation to the parent location.
        /// </summary>
        private void Cancel(object sender, RoutedEventArgs e)
        {
            this.OnModeChangeRequest(CalibrationDB_Window_Mode.LastMode,
                                     CalibrationDB_Result_Message.DB_Cancled, null);
        }

        private void Save_Edits(object sender, RoutedEventArgs e)
        {
            // EditableWorkstation.Save writes the name and description, saves the inlined display,
            // then commits. A blank copy has no Original, so nothing is written, though DB_Saved
            // is still reported.
            if (CurrentCalibrator.Original != null)
            {
                CurrentCalibrator.Save();
            }
            this.OnModeChangeRequest(CalibrationDB_Window_Mode.LastMode,
                                     CalibrationDB_Result_Message.DB_Saved, null);
        }



        public void SetTargetToState(object state)
        {
            if (state is EditableWorkstation)
            {
                this.CurrentCalibrator = state as EditableWorkstation;
            }
            else
            {
                this.CurrentCalibrator = new EditableWorkstation();
            }

            // This is checked after the edit copy is picked, so an IClientLocation state yields a
            // blank workstation plus its parent. Any state that is not an IClientLocation, null
            // included, clears the parent.
            this.ParentLocation = state as IClientLocation;
        }

        /// <summary>
        /// Gets/sets the selected Rows (multimonitor number of rows)
        /// </summary>
        public int Rows
        {
            get
            {
                return _Rows;
            }
            set
            {
                // A change is raised only for a different value. No range is enforced here;
                // Create_Record adds no grid displays for values below 1.
                if (value != _Rows)
                {
                    _Rows = value;
                    OnPropertyChanged("Rows");
                }
            }
        }

        /// <summary>
        /// Gets/sets the selected Number of Columns (multimonitor) 
        /// </summary>
        public int Cols
        {
            get
            {
                return _Cols;
            }
            set
            {
                if (value != _Cols)
                {
                    _Cols = value;
                    OnPropertyChanged("Cols");
                }
            }
        }

    }
}
