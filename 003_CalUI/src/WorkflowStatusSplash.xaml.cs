/*
 * Shows a modal splash while a workflow job runs on a BackgroundWorker, then reports the job's
 * outcome. SetWork must be called before the window loads: it wires the job and the completion
 * callback and fills in the shared argument object. Window_Loaded starts the worker, and the
 * completion callback records the result, raises CompletedSuccessfully, disposes the worker and
 * closes the window, which ends ShowDialog. Status can be set from the worker thread and routes
 * the text change to the dispatcher.
 */
using CalMAN_Workflow;
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace CalUI
{
    /// <summary>
    /// Interaction logic for WorkflowStatusSplash.xaml
    /// </summary>
    public partial class WorkflowStatusSplash : Window, INotifyPropertyChanged, IWorkflowStatusSplash, IDisposable
    {
        #region Private members

        /// <summary>
        /// One instance is passed to RunWorkerAsync as the job's argument. It carries the caller's
        /// arg, the restore type and this window as sender, so the job can update Status.
        /// </summary>
        private WorkflowStatusSplashArg workEventArg = new WorkflowStatusSplashArg();
        /// <summary>
        /// Stays null until the worker finishes.
        /// </summary>
        private bool? completedSuccessfully = null;
        private BackgroundWorker myBackgroundWork;
        private bool _ClearedPreviousWorkflow = false;

        #endregion

        #region IWorkflowStatusSplash Implementation

        public bool ClearedPreviousWorkflow
        {
            get { return _ClearedPreviousWorkflow; }
            set { _ClearedPreviousWorkflow = value; }
        }

        /// <summary>
        /// Configures the SplashWindow for the given 'work'.
        /// </summary>
        /// <param name="workHandler">A function that takes a Backgroundworker</param>
        public void SetWork(DoWorkEventHandler workHandler, object arg, WorkflowSaveRestoreTypes restoreType)
        {
            // Configure the background worker
            myBackgroundWork = new BackgroundWorker();
            // The handler runs on a thread-pool thread, so it must not touch the window directly
            // except through Status.
            myBackgroundWork.DoWork += workHandler;
            myBackgroundWork.RunWorkerCompleted += workCompleted;

            // Configure the event passed to the BGW
            this.workEventArg.arg = arg;
            this.workEventArg.sender = this;
            this.workEventArg.restoreType = restoreType;

            this.WorkHandler = workHandler;
        }

        private DoWorkEventHandler WorkHandler;

        void workCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The job counts as a success only when it raised no error, was not cancelled and
            // returned true. An exception or cancellation gives false, and a Result that is not a
            // bool gives null through the as cast.
            this.completedSuccessfully = (e.Error == null && !e.Cancelled) ? e.Result as bool? : false;

            this.NotifyPropertyChanged("CompletedSuccessfully");

            this.myBackgroundWork.Dispose();
            this.Close();
        }

        private string _Status = "Loading...";
        public string Status
        {
            get
            {
                return _Status;
            }
            set
            {
                // On the UI thread the text is written directly. Otherwise Invoke blocks until the
                // dispatcher has applied it.
                if (this.Dispatcher.CheckAccess())
                {
                    this.StatusText.Text = value;
                }
                else
                {
                    this.Dispatcher.Invoke((Action)(() =>
                        {
                            this.StatusText.Text = value;
                        })
                    );
                }

                _Status = value;
                Util.DoAllDrawEvents(this.Dispatcher);
            }
        }

        public bool? CompletedSuccessfully
        {
            get
            {
                return this.completedSuccessfully;
            }
        }
        #endregion

        #region INotifyPropertyChange Implementation

        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        #endregion

        public WorkflowStatusSplash()
        {
            this.Owner = App.Current.MainWindow;
            InitializeComponent();
            this.ShowInTaskbar = true;
            this.Owner = App.Current.MainWindow;
            this.DataContext = this;

            this.Title = Util.LOC("INIT_LOADING_WORKFLOW");
        }

        protected override void OnClosed(EventArgs e)
        {
            // The base handler, which raises Closed, runs only while the worker is not busy.
            if (!myBackgroundWork.IsBusy)
            {
                base.OnClosed(e);
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            int minThreads;
            int minCompletion;

            ThreadPool.GetAvailableThreads(out minThreads, out minCompletion);

            int maxThreads;
            int maxCompletion;

            ThreadPool.GetMaxThreads(out maxThreads, out maxCompletion);

            // Starting the job only after the window has loaded means that Status updates have a
            // StatusText element to write into. SetWork must have created myBackgroundWork by this
            // point.
            this.myBackgroundWork.RunWorkerAsync(workEventArg);
        }

        #region IDisposable Support
        private bool disposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            // The dispose flag is set on every call, so a later call skips the worker cleanup.
            if (!disposedValue)
            {
                if (disposing)
                {
                    myBackgroundWork.Dispose();
                }
            }
            this.disposedValue = true;
        }

        ~WorkflowStatusSplash()
        {
            // Do not change this code.  Put cleanup code in Dispose(bool disposing) above.
            Dispose(false);
        }

        // This code added to correctly implement the disposable pattern.
        public void Dispose()
        {
            // Do not change this code.  Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        public new System.Windows.Forms.DialogResult ShowDialog()
        {
            // Converts the WPF bool? dialog result into a Windows Forms DialogResult for callers
            // that expect that type.
            return Util.Convert_WPF_ShowDiaglog(base.ShowDialog());
        }
    }
}
