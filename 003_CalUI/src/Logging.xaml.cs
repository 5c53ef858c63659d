using System.Diagnostics;
using System.Windows.Controls;
using System.Windows.Input;
using CalMAN_Workflow;

namespace CalUI
{
    /// <summary>
    /// The logging levels and the log files. As a child window its DataContext is the window's
    /// ILoggingDataContext; in the app window ControlContext gives it a logging view model of its own.
    /// </summary>
    public partial class Logging : UserControl
    {
        public Logging()
        {
            InitializeComponent();
        }

        public ChildWindowBaseVM ControlContext
        {
            get
            {
                SimpleLoggingContext context = DataContext as SimpleLoggingContext;
                return context == null ? null : context.Context;
            }
            // Only builds a new view model when none exists yet; later sets are ignored.
            set
            {
                if (!(DataContext is ILoggingDataContext))
                    DataContext = new SimpleLoggingContext(new LoggingVM(value), value);
            }
        }

        private void LogFileList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            ErrorLog log = LogFileList.SelectedItem as ErrorLog;
            if (log != null)
                Process.Start(log.Path);
        }

        private class SimpleLoggingContext : ILoggingDataContext
        {
            public LoggingVM LogVM { get; private set; }

            public ChildWindowBaseVM Context { get; private set; }

            public SimpleLoggingContext(LoggingVM vm, ChildWindowBaseVM context)
            {
                LogVM = vm;
                Context = context;
            }
        }
    }
}
