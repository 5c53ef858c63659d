/*
 * Exposes the adjustable parts of one display: a grayscale 1D LUT wrapper, CMS controls, a 3D LUT
 * control and a key-indexed dictionary of dynamic controls. A binding feeds CurrentHardware from
 * either a child window's ChildCalContext or the application's GlobalHardware. A second binding on
 * this object derives CurrentDisplay from CurrentHardware.DisplayResponse. When a new non-null
 * display response arrives, every control set is reloaded and the wrapper subscribes to that
 * response, so a later AvailableControls change reloads only the dictionary. Commit and reset
 * actions enqueue hardware commands and track unfinished ones in a counter that drives
 * IsCalibrationResetting.
 */
using System.Collections.Generic;
using Cal.CalIO;
using CalBinding;

namespace CalMAN_Workflow
{
    public class DisplayControlWrapper : SimpleDependencyObject, System.IDisposable, System.ComponentModel.INotifyPropertyChanged
    {
        #region fields


        #region child dependencies

        /// <summary>
        /// Both properties share UpdateDisplay, which only acts when the old or new value is a
        /// DisplayHardwareResponse.
        /// </summary>
        public static readonly SimpleDependencyProperty CurrentHardwareProperty =
            SimpleDependencyProperty.Register("CurrentHardware", typeof(IHardwareConsumer), typeof(DisplayControlWrapper),
            new PropertyChangedCallback(UpdateDisplay)
            );
        public static readonly SimpleDependencyProperty CurrentDisplayProperty =
           SimpleDependencyProperty.Register("CurrentDisplay", typeof(DisplayHardwareResponse), typeof(DisplayControlWrapper),
           new PropertyChangedCallback(UpdateDisplay)
           );
        #endregion dependencies

        #region access Fields
        private InteractiveLUT _GrayscaleInteractiveLUT;
        private InteractiveCMS_Controls _CMS;
        /// <summary>
        /// Replaced with a new instance on reload rather than cleared, so a holder of the previous
        /// dictionary keeps its old contents.
        /// </summary>
        private Dictionary<string, DynamicControl> _DisplayControls = new Dictionary<string, DynamicControl>();
        private CubeLUT_Control _Cube_LUT;
        #endregion accessFields
        /// <summary>
        /// Count of enqueued commands whose completion delegate has not yet run; it is changed only
        /// through Interlocked, so increments and decrements from different threads are not lost.
        /// </summary>
        private int _ResetCount = 0;



        /// <summary>
        /// Child-window form, where hardware follows ChildCalContext. The second binding uses this
        /// object as its source, so CurrentDisplay tracks whatever CurrentHardware holds.
        /// </summary>
        public DisplayControlWrapper(ChildWindowBaseVM currentContext)
        {
            SetBinding(
                CurrentHardwareProperty, new Binding("ChildCalContext") {Source = currentContext}
                );
            SetBinding(
                CurrentDisplayProperty, new Binding("CurrentHardware.DisplayResponse") { Source = this }
                );
        }

        /// <summary>
        /// Application-wide form with the same wiring, following the application's GlobalHardware
        /// instead.
        /// </summary>
        public DisplayControlWrapper( AppContext appContext)
        {
            SetBinding(
                CurrentHardwareProperty, new Binding("GlobalHardware") { Source = appContext }
                );
            SetBinding(
                CurrentDisplayProperty, new Binding("CurrentHardware.DisplayResponse") { Source = this }
                );
        }
        #endregion fields

        #region properties

        #region access properties

        /// <summary>
        /// <see cref="IHardwareConsumer"/> of the owner display
        /// </summary>
        public IHardwareConsumer CurrentHardware
        {
            get {return (IHardwareConsumer) GetValue(CurrentHardwareProperty);}
            set {SetValue(CurrentHardwareProperty, value);}
        }
        /// <summary>
        /// <see cref="DisplayHardwareResponse"/> of the owner display
        /// </summary>
        public DisplayHardwareResponse CurrentDisplay
        {
            get {return (DisplayHardwareResponse) GetValue(CurrentDisplayProperty);}
            set {SetValue(CurrentDisplayProperty, value);}
        }

        #endregion access properties

        /// <summary>
        /// re-evalutates child display properties to new hardware context
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="e"></param>
        private static void UpdateDisplay(
            SimpleDependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // The old response is unsubscribed first, so a replaced display no longer reloads this
            // wrapper. The controls are reloaded before subscribing to the new one.
            DisplayControlWrapper ownerAc = obj as DisplayControlWrapper;
            DisplayHardwareResponse oldValue = e.OldValue as DisplayHardwareResponse;
            DisplayHardwareResponse newValue = e.NewValue as DisplayHardwareResponse;
            if (ownerAc != null)
            {
                if (oldValue != null)
                {
                    oldValue.PropertyChanged -= ownerAc.DisplayResponsePropertyChanged;
                }
                if (newValue != null)
                {
                    ownerAc.SetupNewContext();
                    newValue.PropertyChanged += ownerAc.DisplayResponsePropertyChanged;

                }
            }
            
            
        }

        /// <summary>
        /// Only AvailableControls is acted on; any other property change of the display response is
        /// ignored.
        /// </summary>
        private void DisplayResponsePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "AvailableControls":
                    ReloadDDC_Controls();
                    break;
            }
        }
        /// <summary>
        /// Order is 1D, CMS, DDC, then 3D. This is reached from UpdateDisplay only with a non-null
        /// display response, which Reload3DLuts reads directly.
        /// </summary>
        protected void SetupNewContext()
        {
            Reload1DLuts();
            ReloadCMS_Controls();
            ReloadDDC_Controls();
            Reload3DLuts();
        }
        public void Reload3DLuts()
        {
            _Cube_LUT = CurrentDisplay.Cube_LUT;
            OnPropertyChanged("Cube_LUT");
        }
        /// <summary>
        /// Disposes the previous LUT wrapper before building one for the current hardware. With no
        /// hardware, the existing wrapper is left as it is and no notification is raised.
        /// </summary>
        public void Reload1DLuts()
        {

            IHardwareConsumer ioContext = CurrentHardware;

            if(ioContext !=null)
            {
                if (_GrayscaleInteractiveLUT != null)
                {
                    _GrayscaleInteractiveLUT.Dispose();
                }
                _GrayscaleInteractiveLUT = new InteractiveLUT(ioContext);
                OnPropertyChanged("GrayscaleInteractiveLUT");
            }
            
        }

        /// <summary>
        /// Same pattern as Reload1DLuts: null hardware leaves the existing CMS object untouched.
        /// </summary>
        public void ReloadCMS_Controls()
        {
            IHardwareConsumer ioContext = CurrentHardware;
            if(ioContext != null)
            {
                if(_CMS!=null)
                {
                    _CMS.Dispose();
                }
                _CMS = new InteractiveCMS_Controls(ioContext);
                OnPropertyChanged("CMS");
            }
        }

        /// <summary>
        /// Keys each control by its own Key; Dictionary.Add throws ArgumentException if two
        /// available controls share a key. The DisplayControls notification is what
        /// DDC_FilteredList's binding reacts to.
        /// </summary>
        protected void ReloadDDC_Controls()
        {
            DisplayHardwareResponse DisplayResponseToLoad = CurrentDisplay;

            if(DisplayResponseToLoad != null)
            {
                _DisplayControls = new Dictionary<string, DynamicControl>();
                foreach (DynamicControl VARIABLE in CurrentDisplay.AvailableControls)
                {
                    
                    _DisplayControls.Add(VARIABLE.Key, VARIABLE);
                }
                OnPropertyChanged("DisplayControls");
            }
        }

        #region access accessProperties

        /// <summary>
        /// the grey scale lut under this display's control
        /// </summary>
        public InteractiveLUT GrayscaleInteractiveLUT
        {
            get {return _GrayscaleInteractiveLUT;}
        }
        
        /// <summary>
        /// the cms luts under this display's control
        /// </summary>
        public InteractiveCMS_Controls CMS
        {
            get {return _CMS;}
        }
        public CubeLUT_Control Cube_LUT
        {
            get { return _Cube_LUT; }
        }

        public Dictionary<string, DynamicControl> DisplayControls
        {
            get { return _DisplayControls; }
        }


        #endregion accessProperties

        /// <summary>
        /// Reports true when no display is bound.
        /// </summary>
        public bool IsFastUpdate
        {
            get {
                DisplayHardwareResponse currentDisp = CurrentDisplay;

                return currentDisp == null || CurrentDisplay.IsFastUpdate;
            }
        }
        /// <summary>
        /// True while at least one enqueued command has not yet run its completion delegate.
        /// </summary>
        public bool IsCalibrationResetting { get { return _ResetCount != 0; } }


        #endregion properties

        /// <summary>
        /// disposes of irrelevant resouces
        /// </summary>
        protected override void DisposeNative()
        {
            // Unsubscribes first so the display response stops calling into this wrapper, then
            // disposes the LUT and CMS wrappers.
            base.DisposeNative();
            if(CurrentDisplay != null)
            {
                CurrentDisplay.PropertyChanged -= DisplayResponsePropertyChanged;
            }

            if (_GrayscaleInteractiveLUT != null)
            {
                _GrayscaleInteractiveLUT.Dispose();
            }
            if (_CMS != null)
            {
                _CMS.Dispose();
            }

            _GrayscaleInteractiveLUT = null;
        }


        #region child interaction
        /// <summary>
        /// signals a commiting action for displays
        /// </summary>
        public void CommitValues()
        {
            // The counter is incremented before enqueuing and decremented in the command's
            // completion delegate. Without a display, no command is queued and the count is
            // unchanged.
            DisplayHardwareResponse curCalDisplay = CurrentDisplay;
            if (curCalDisplay != null)
            {
                IncrementIO();
                DoDisplayUpdate update = new DoDisplayUpdate(CurrentDisplay);
                DirectHardwareCommand command = new DirectHardwareCommand(update, delegate
                {
                    DecrementIO();
                });
                IOManager.Instance.EnqueueSyncCommand(command);
            }
        }

        public void Reset_1D_ToDefault()
        {
            // Only a Yes answer queues the reset; the command targets CurrentDisplay as it is at
            // this moment.
            if(UI_IUserInteraction.GetUserResponse(Localizer.LOC("CONFIRM_1D_RESET"),"",System.Windows.Forms.MessageBoxButtons.YesNo,System.Windows.Forms.MessageBoxIcon.Information) == System.Windows.Forms.DialogResult.Yes)
            {
                IncrementIO();
                
            Reset_1D_LUTs c_Lut = new Reset_1D_LUTs(CurrentDisplay);
            DirectHardwareCommand command = new DirectHardwareCommand(c_Lut, delegate
            {
                DecrementIO();
            });
            IOManager.Instance.EnqueueSyncCommand(command);

            }
            

        }
        public void Reset_3D_ToDefault()
        {
            // Same confirm, count and enqueue sequence as the 1D reset, but applied to the 3D LUT.
            if (UI_IUserInteraction.GetUserResponse(Localizer.LOC("CONFIRM_3D_RESET"),"",System.Windows.Forms.MessageBoxButtons.YesNo,System.Windows.Forms.MessageBoxIcon.Information) == System.Windows.Forms.DialogResult.Yes)
            {
                IncrementIO();

                Reset_3D_LUT_Direct cube = new Reset_3D_LUT_Direct(CurrentDisplay);
                DirectHardwareCommand command = new DirectHardwareCommand(cube, delegate
                {
                    DecrementIO();
                });
                IOManager.Instance.EnqueueSyncCommand(command);

            }
        }

        public void Load3DLutFromFile()
        {
        }

        public void Reset_CMS_ToDefault()
        {
            // Same confirm, count and enqueue sequence, applied to the CMS settings.
            if (UI_IUserInteraction.GetUserResponse(Localizer.LOC("CONFIRM_CMS_RESET"),"",System.Windows.Forms.MessageBoxButtons.YesNo,System.Windows.Forms.MessageBoxIcon.Information) == System.Windows.Forms.DialogResult.Yes)
            {
                IncrementIO();
            Reset_CMS cms = new Reset_CMS(CurrentDisplay);
            DirectHardwareCommand command = new DirectHardwareCommand(cms, delegate
            {
                DecrementIO();
            });
            IOManager.Instance.EnqueueSyncCommand(command);
            }
        }

        #endregion childInteraction



        private void IncrementIO()
        {
            // Raising the notification makes bindings re-read IsCalibrationResetting after every
            // count change.
            System.Threading.Interlocked.Increment(ref _ResetCount);
            OnPropertyChanged("IsCalibrationResetting");
        }
        private void DecrementIO()
        {
            System.Threading.Interlocked.Decrement(ref _ResetCount);
            OnPropertyChanged("IsCalibrationResetting");
        }
    }
    
}
