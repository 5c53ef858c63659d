/*
 * Tracks the live state of the measurement hardware for the UI. It builds the meter,
 * meter-calibration, source, display and DDC view models from one AppContext and binds
 * CurrentHardware to the context's CurrentIOContext. It counts in-flight meter, source and display
 * operations from the ContextManager's start and end events, so IsMeterReading, IsSourceUpdating
 * and IsDisplayUpdating can drive busy indicators. It keeps one PieTimer per connected meter
 * response, rebuilt whenever the ContextManager reports a change to ConnectedMeterResponses, and
 * exposes the timer for the current meter as CurrentPieTimer. ContextManager property changes
 * arrive through a weak listener, while Dispose(true) removes the six IO subscriptions.
 */
using CalMAN_Workflow;
using AppContext = CalMAN_Workflow.AppContext;
using Cal.CalIO;
using System.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Data;
using System.Windows;
using System.Windows.Threading;

namespace CalUI
{
    /// <summary>
    /// Derives from DependencyObject so CurrentHardware can be a binding target, and raises
    /// PropertyChanged by hand for its plain CLR properties.
    /// </summary>
    public class HardwareStatusIndicatorsVM : DependencyObject, IDisposable, INotifyPropertyChanged, IWeakEventListener
    {
        public UI_MeterSettingsVM MeterVM { get; private set; }
        public UI_SourceSettingsVM SourceVM { get; private set; }
        public UI_DisplaySettingsVM DisplayVM { get; private set; }
        public UI_MeterCalVM MeterCalVM { get; private set; }
        public UI_DDC_VM DDC_ControlsVM { get; private set; }

        private AppContext MainAppContext;


        // hardware status
        private Dictionary<MeterHardwareResponse, PieTimer> meterTimers = new Dictionary<MeterHardwareResponse, PieTimer>();

        /// <summary>
        /// Number of meter operations started but not yet ended; IsMeterReading is true whenever it
        /// is non-zero.
        /// </summary>
        private int meterIOInFlight = 0;
        private int sourceIOInFlight = 0;
        private int displayIOInFlight = 0;

        /// <summary>
        /// Registered with no metadata, so no change callback runs here; the bound value is only
        /// read back through CurrentHardware.
        /// </summary>
        public static DependencyProperty CurrentHardwareProperty = DependencyProperty.Register("CurrentHardware", typeof(IHardwareConsumer), typeof(HardwareStatusIndicatorsVM));

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// MainAppContext must be assigned before the event subscriptions and VerifyPieTimers,
        /// which reach TheContextManager through it; the child view models take the constructor
        /// argument directly.
        /// </summary>
        public HardwareStatusIndicatorsVM(AppContext mainAppContext)
        {
            // create VM instances
            MeterVM = new UI_MeterSettingsVM(mainAppContext);
            MeterCalVM = new UI_MeterCalVM(mainAppContext);
            SourceVM = new UI_SourceSettingsVM(mainAppContext);
            DisplayVM = new UI_DisplaySettingsVM(mainAppContext);
            DDC_ControlsVM = new UI_DDC_VM(mainAppContext);

            MainAppContext = mainAppContext;

            // Keeps CurrentHardware following AppContext.CurrentIOContext through WPF binding
            // instead of a handler in this class.
            BindingOperations.SetBinding(this, CurrentHardwareProperty, new Binding("CurrentIOContext") { Source = mainAppContext });

            MainAppContext.TheContextManager.StartMeterIO += OnMeterIOStarted;
            MainAppContext.TheContextManager.EndMeterIO   += OnMeterIOEnded;
            MainAppContext.TheContextManager.StartDisplayIO += DisplayIOStarting;
            MainAppContext.TheContextManager.EndDisplayIO   += DisplayIOEnded;
            MainAppContext.TheContextManager.StartSourceIO  += SourceIOStarting;
            MainAppContext.TheContextManager.EndSourceIO    += OnSourceIOEnded;

            // Seeds a timer for every meter already connected, so CurrentPieTimer does not throw
            // for meters found before this view model existed.
            VerifyPieTimers();

            // An empty property name subscribes to every property change on the ContextManager;
            // the weak event manager does not let the ContextManager keep this listener alive.
            PropertyChangedEventManager.AddListener(MainAppContext.TheContextManager, this, string.Empty);
        }

        /// <summary>
        /// Accepts only PropertyChangedEventManager events sent by the ContextManager; anything
        /// else throws instead of returning false.
        /// </summary>
        public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            if (managerType == typeof(PropertyChangedEventManager))
            {
                if (sender == MainAppContext.TheContextManager)
                {
                    PropertyChangedEventArgs args = e as PropertyChangedEventArgs;
                    AppContextPropChanged(args);

                    return true;
                }
            }

            throw new Exception("Unhandled weak event in type '" + GetType() + "'");
        }

        /// <summary>
        /// A MeterResponse change re-raises CurrentPieTimer. A ConnectedMeterResponses change
        /// rebuilds the timer map through Dispatcher.Invoke, which runs synchronously on this
        /// object's dispatcher thread, the thread that reads meterTimers through CurrentPieTimer.
        /// </summary>
        private void AppContextPropChanged(PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "MeterResponse")
            {
                OnPropertyChanged("CurrentPieTimer");
            }

            if (e.PropertyName == "ConnectedMeterResponses")
                this.Dispatcher.Invoke(new Action(() => 
                {
                    VerifyPieTimers();
                }));
        }

        public IHardwareConsumer CurrentHardware
        {
            get { return (IHardwareConsumer)GetValue(CurrentHardwareProperty); }
            set { SetValue(CurrentHardwareProperty, value); }
        }

        /// <summary>
        /// Returns null when there is no current context. Throws when the current MeterResponse has
        /// no timer, for example a meter that was not in ConnectedMeterResponses at the last
        /// VerifyPieTimers.
        /// </summary>
        public PieTimer CurrentPieTimer
        {
            get
            {
                if (MainAppContext.CurrentIOContext != null)
                {
                    if (meterTimers.Keys.Contains(MainAppContext.CurrentIOContext.MeterResponse))
                        return meterTimers[MainAppContext.CurrentIOContext.MeterResponse];
                    else
                        throw new Exception("Pie Timer was not created on load");
                }
                else
                    return null;
            }
        }

        #region Flyouts
        private Visibility _SettingsFlyoutVisibility = Visibility.Collapsed;
        public Visibility SettingsFlyoutVisibility
        {
            get {
                return _SettingsFlyoutVisibility; 
            }
            set
            {
                if (_SettingsFlyoutVisibility != value)
                {
                    _SettingsFlyoutVisibility = value;
                    OnPropertyChanged("SettingsFlyoutVisibility");
                }
            }
        }

        HardwareFlyoutType _CurrentFlyOut;
        public HardwareFlyoutType CurrentFlyOut
        {
            get { return _CurrentFlyOut; }
            set
            {
                if (_CurrentFlyOut != value)
                {
                    _CurrentFlyOut = value;

                    OnPropertyChanged("CurrentFlyOut");
                }
            }
        }
        #endregion


        /// <summary>
        /// Adds a new PieTimer for each newly connected response, keeps the existing timer for
        /// responses still connected, and drops timers for the rest. Removals are collected first
        /// because a Dictionary cannot be changed while its Keys are enumerated.
        /// </summary>
        private void VerifyPieTimers()
        {
            foreach (MeterHardwareResponse theResponse in MainAppContext.TheContextManager.ConnectedMeterResponses)
            {
                if (!meterTimers.Keys.Contains(theResponse))
                    meterTimers.Add(theResponse, new PieTimer(theResponse));
            }

            List<MeterHardwareResponse> responses_to_remove = new List<MeterHardwareResponse>();
            foreach (MeterHardwareResponse theResponse in meterTimers.Keys)
            {
                if (!MainAppContext.TheContextManager.ConnectedMeterResponses.Contains(theResponse))
                    responses_to_remove.Add(theResponse);
            }

            foreach (MeterHardwareResponse theResponse in responses_to_remove)
            {
                meterTimers.Remove(theResponse);
            }
        }

        /// <summary>
        /// With two overlapping reads the count goes 0→1 (raise), 1→2 (raise again), 2→1 (no
        /// raise), and 1→0 (raise), so the indicator stays on until the last read ends.
        /// </summary>
        public bool IsMeterReading { get { return meterIOInFlight != 0; } }
        void OnMeterIOEnded(object sender, MeterIOEventArgs e)
        {
            meterIOInFlight--;
            if (meterIOInFlight == 0)
                OnPropertyChanged("IsMeterReading");
        }
        void OnMeterIOStarted(object sender, MeterIOEventArgs e)
        {
            meterIOInFlight++;

            if (meterIOInFlight > 0)
                OnPropertyChanged("IsMeterReading");
        }

        public bool IsSourceUpdating { get { return sourceIOInFlight != 0; } }
        void OnSourceIOEnded(object sender, SourceIOEventArgs e)
        {
            sourceIOInFlight--;
            // Clamps at zero so an end event without a matching start cannot leave the count
            // negative and IsSourceUpdating stuck true.
            if (sourceIOInFlight < 0) { sourceIOInFlight = 0; }
            if (sourceIOInFlight == 0)
                OnPropertyChanged("IsSourceUpdating");
        }
        void SourceIOStarting(object sender, SourceIOEventArgs e)
        {
            sourceIOInFlight++;

            if (sourceIOInFlight > 0)
                OnPropertyChanged("IsSourceUpdating");
        }

        /// <summary>
        /// Tests &gt; 0 rather than != 0, so a negative count reads as not updating.
        /// </summary>
        public bool IsDisplayUpdating { get { return displayIOInFlight > 0; } }
        void DisplayIOEnded(object sender, EventArgs e)
        {
            displayIOInFlight--;
            if (displayIOInFlight == 0)
                OnPropertyChanged("IsDisplayUpdating");
        }
        void DisplayIOStarting(object sender, EventArgs e)
        {
            displayIOInFlight++;

            if (displayIOInFlight > 0)
                OnPropertyChanged("IsDisplayUpdating");
        }

        private void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #region IDisposable Support
        private bool disposedValue = false; // To detect redundant calls

        /// <summary>
        /// Only the managed path detaches the six IO handlers. The finalizer path just marks the
        /// object disposed, because other managed objects may already be finalized at that point.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    MainAppContext.TheContextManager.StartMeterIO -= OnMeterIOStarted;
                    MainAppContext.TheContextManager.EndMeterIO -= OnMeterIOEnded;
                    MainAppContext.TheContextManager.StartDisplayIO -= DisplayIOStarting;
                    MainAppContext.TheContextManager.EndDisplayIO -= DisplayIOEnded;
                    MainAppContext.TheContextManager.StartSourceIO -= SourceIOStarting;
                    MainAppContext.TheContextManager.EndSourceIO -= OnSourceIOEnded;
                }
            }
            disposedValue = true;
        }

        ~HardwareStatusIndicatorsVM()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            // The handlers are already detached, so the finalizer has nothing left to do.
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
