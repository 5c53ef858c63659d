using System;
using System.ComponentModel;
using System.Windows.Threading;
using Cal.CalIO;
using CalMAN_Workflow;

namespace CalUI
{
    /// <summary>
    /// A splash screen that blocks thread interaction while hardware operations are occuring.
    /// IT will display an indeterminate progress bar with dynamically updated status text.
    /// </summary>
    public partial class BlockingIOSplash : IDisposable, INotifyPropertyChanged
    {
        /// <summary>
        /// When this is null, closing the window goes straight through without cancelling IO or
        /// waiting on the timer.
        /// </summary>
        public CalContext CurrentContext;
        protected CancelEventArgs closeEventArgs;

        //Indicates if all IO operations are complete and the window should immediately close.
        public bool IOComplete;
        private readonly BackgroundWorker myBackgroundWork = new BackgroundWorker();
        private string _StatusStep;

        //Argument class to set loading info for the splash
        private readonly WorkflowStatusSplashArg workEventArg = new WorkflowStatusSplashArg();

        /// <summary>
        /// Appended to the localised status text; the constructor prefixes a real name with a space
        /// so the text reads as two words.
        /// </summary>
        protected string blockingDeviceName = "...";
        private readonly DispatcherTimer closingTimer = new DispatcherTimer();

        /// <summary>
        /// The screen that will stop all action for updating the visible screen
        /// </summary>
        /// <param name="deviceName"></param>
        /// <param name="parentWindow"></param>
        public BlockingIOSplash(string deviceName, System.Windows.Window parentWindow)
        {
            // Owner is the application main window, while parentWindow only sets the position.
            Owner = System.Windows.Application.Current.MainWindow;
            InitializeComponent();

            DataContext = this;

            Title = Util.LOC("DISPLAY_UPDATE_INPROGRESS");

            //For updating the device text
            if (!string.IsNullOrEmpty(deviceName))
            {
                blockingDeviceName = " " + deviceName;
            }
            Status = Util.LOC("DISPLAY_UPDATING") + blockingDeviceName;


            // Places the splash 80 pixels right of and below the parent window's top-left corner;
            // parentWindow must not be null.
            Top = parentWindow.Top + 80;
            Left = parentWindow.Left + 80;

            // While the window is closing, the context is polled every 500 ms until its hardware
            // IO ends.
            closingTimer.Interval = TimeSpan.FromMilliseconds(500);
            closingTimer.Tick += ClosingTimerTick;
        }

        private void ClosingTimerTick(object sender, EventArgs e)
        {
            // Once IO has ended, the timer stops and the window is closed again so the close can
            // finish.
            if (!CurrentContext.HardwareInIO)
            {
                closingTimer.Stop();
                IOComplete = true;
                Close();
            }
        }

        public void SetWork(DoWorkEventHandler workHandler, object arg)
        {
        }


        private void workCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            myBackgroundWork.Dispose();
            Close();
        }


        /// <summary>
        /// With a context set, the close is handed to the timer instead of finishing here, unless
        /// IOComplete is set and no hardware IO is running. IO still
        /// running is cancelled first unless IOComplete was already set.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            if (CurrentContext != null && !(IOComplete && !CurrentContext.HardwareInIO))
            {
                //Cancel the operation if the window was closed early.
                if (!IOComplete)
                {
                    IOManager.Instance.Cancel(CurrentContext);
                }
                closeEventArgs = e;
                e.Cancel = true;
                closingTimer.Start();
            }
            else
            {
                base.OnClosing(e);
            }
        }

        /// <summary>
        /// The current progress bar status string
        /// </summary>
        public string Status
        {
            get => _Status;
            set
            {
                if (_Status != value)
                {
                    _Status = value;
                    OnPropertyChanged("Status");
                }
            }
        }

        /// <summary>
        /// Loading text for specific status operation.
        /// </summary>
        public string StatusStep
        {
            get => _StatusStep;
            set
            {
                if (value != _StatusStep)
                {
                    _StatusStep = value;
                    OnPropertyChanged("StatusStep");
                }
            }
        }

        public void UpdateStatusText(object sender, BlockingIOEventArg e)
        {
            StatusStep = e.StatusMessage;
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        private string _Status = "Loading...";

        protected void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        private void Window_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // The bar is filled to its maximum, so it shows no real percentage.
            myProgress.Value = 100;
            // The worker is started with the splash argument object; no completion handler is
            // attached in the code shown.
            myBackgroundWork.RunWorkerAsync(workEventArg);
        }

        private bool disposedValue;

        #region IDisposable Support

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    myBackgroundWork.Dispose();
                }
            }

            // Set even when disposing is false, so a later Dispose(true) does nothing.
            disposedValue = true;
        }

        /// <summary>
        ///     <see cref="IDisposable" />
        /// </summary>
        /// <filterpriority>2</filterpriority>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~BlockingIOSplash()
        {
            Dispose(false);
        }

        #endregion

        /// <summary>
        /// An accidental cancel event on the splash
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CancelIO(object sender, System.Windows.RoutedEventArgs e)
        {
            // Goes through OnClosing, so with a context present this cancels the running IO and
            // then waits for it to stop.
            Close();
        }
    }
}
