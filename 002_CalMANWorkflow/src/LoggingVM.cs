/*
 * Turns seven boolean properties into individual bits of the loader's logger LogLevel and lists
 * the files in the user's logging folder. Each getter reads the shared LogLevel through
 * IsLevelEnabled, and each setter changes one bit through SetLogLevel and then raises
 * PropertyChanged, so LogLevel itself is the only state and this view model keeps no copy.
 * Toggling Warnings also copies the value into the app context's ShowDLLWarnings flag, and the
 * constructor seeds that flag from the current level.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.IO;
using System.ComponentModel;

using System.Windows.Controls;
using CalMAN_Workflow;

namespace CalMAN_Workflow
{
    public class LoggingVM : INotifyPropertyChanged
    {
        /// <summary>
        /// Each level is a distinct power of two, so any mix of enabled levels sums to a unique
        /// LogLevel; for example Errors plus Info is 5 and Errors plus Warnings plus Debug is 11.
        /// </summary>
        private const int Level_Errors = 1;
        private const int Level_Warnings = 2;
        private const int Level_Info = 4;
        private const int Level_Debug = 8;
        private const int Level_Comm = 16;
        private const int Level_Sockets = 32;
        private const int Level_UI_IO = 64;

        /// <summary>
        /// Shared by every instance: it is filled once, by the first constructor that runs while it
        /// is still null, with the newest-first file list.
        /// </summary>
        private static ErrorLog[] _LogFiles;

        /// <summary>
        /// Supplies both the logger whose LogLevel these properties edit and the configuration that
        /// locates the logging folder.
        /// </summary>
        private ChildWindowBaseVM childWindowContext;

        #region "Constructor"

        public LoggingVM(ChildWindowBaseVM appContext)
        {
            childWindowContext = appContext;
            
            //Get the current error logs
            if (_LogFiles == null)
            {
                _LogFiles = GetCurrentErrorLogs();
            }

            // Seeds ShowDLLWarnings from the logger's current level so it already agrees with the
            // Warnings property before anything is toggled.
            childWindowContext.TheAppContext.ShowDLLWarnings = Warnings;
        }

        #endregion
        #region "INotifyPropertyChanged Methods"

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region "Logging Controls"

        public bool Errors
        {
            get
            {
                return IsLevelEnabled(1);
            }
            set
            {
                // Comparing with the current state first means a binding that pushes back the same
                // value neither rewrites LogLevel nor raises PropertyChanged.
                if (this.Errors != value)
                {
                    SetLogLevel(1, value);
                    OnPropertyChanged("Errors");
                }
            }
        }

        public bool Warnings
        {
            get
            {
                return IsLevelEnabled(2);
            }
            set
            {
                if (this.Warnings != value)
                {
                    SetLogLevel(2, value);
                    // Warnings is the only level that also drives ShowDLLWarnings; it is updated
                    // after the bit changes, so both agree by the time PropertyChanged is raised.
                    childWindowContext.TheAppContext.ShowDLLWarnings = value;
                    OnPropertyChanged("Warnings");
                }
            }
        }

        public bool Info
        {
            get
            {
                return IsLevelEnabled(4);
            }
            set
            {
                if (this.Info != value)
                {
                    SetLogLevel(4, value);
                    OnPropertyChanged("Info");
                }
            }
        }

        public bool Debug
        {
            get
            {
                return IsLevelEnabled(8);
            }
            set
            {
                if (this.Debug != value)
                {
                    SetLogLevel(8, value);
                    OnPropertyChanged("Debug");
                }
            }
        }

        public bool Comm
        {
            get
            {
                return IsLevelEnabled(Level_Comm);
            }
            set
            {
                if (this.Comm != value)
                {
                    SetLogLevel(Level_Comm, value);
                    OnPropertyChanged("Comm");
                }
            }
        }

        public bool Sockets
        {
            get
            {
                return IsLevelEnabled(Level_Sockets);
            }
            set
            {
                if (this.Sockets != value)
                {
                    SetLogLevel(Level_Sockets, value);
                    OnPropertyChanged("Sockets");
                }
            }
        }

        public bool UI_IO
        {
            get
            {
                return IsLevelEnabled(Level_UI_IO);
            }
            set
            {
                if (this.UI_IO != value)
                {
                    SetLogLevel(Level_UI_IO, value);
                    OnPropertyChanged("UI_IO");
                }
            }
        }

        #endregion

        #region "Methods"
        /// <summary>
        /// Check whether the given logging level is enabled in the log
        /// </summary>
        /// <param name="levelToCheck"></param>
        private bool IsLevelEnabled(int levelToCheck)
        {
            // True only when every bit of levelToCheck is already set. With LogLevel 5 (Errors and
            // Info), checking 4 gives 5|4 = 5, which is true, while checking 2 gives 7, which is
            // false.
            return ((childWindowContext.Loader.Logger.LogLevel | levelToCheck) == childWindowContext.Loader.Logger.LogLevel);
        }

        /// <summary>
        /// Adds or subtracts the bit value instead of using bitwise operators. The IsLevelEnabled
        /// guards make this the same as setting or clearing the bit, because a bit is added only
        /// when it is clear and removed only when it is set. Example: LogLevel 5 with Warnings
        /// turned on becomes 7, and turning Info off after that gives 3.
        /// </summary>
        private void SetLogLevel(int levelToSet, bool enabled)
        {
            int curLogVal = childWindowContext.Loader.Logger.LogLevel;
            if (enabled)
            {
                //Turned on
                if (!IsLevelEnabled(levelToSet))
                {
                    curLogVal += levelToSet;
                }
            }
            else
            {
                //Turned off
                if (IsLevelEnabled(levelToSet))
                {
                    curLogVal -= levelToSet;
                }
            }

            childWindowContext.Loader.Logger.LogLevel = curLogVal;
        }

        /// <summary>
        /// Retrieve the list of error logs in the logging folder
        /// </summary>
        private ErrorLog[] GetCurrentErrorLogs()
        {
            List<ErrorLog> LogFiles = new List<ErrorLog>();
            // Files are ordered by LastWriteTime with the most recent first; GetFiles() without a
            // search option lists only the folder's own files and not its subfolders.
            foreach (FileInfo AFile in childWindowContext.TheConfigurationManager.UsersFileInfo.LoggingDir.GetFiles().OrderByDescending(FileInfo => FileInfo.LastWriteTime))
            {
                // ErrorLog throws FileNotFoundException if a listed file no longer exists when it
                // is wrapped, and nothing here catches it.
                LogFiles.Add(new ErrorLog(AFile));
            }

            return LogFiles.ToArray();
        }

        #endregion

        public ErrorLog[] LogFiles
        {
            get
            {
                // Scans the folder again on every read, so each binding refresh shows files that
                // were added or removed since the last read.
                return GetCurrentErrorLogs();
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            if(PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <summary>
    /// Pairs a log file's name, used for display, with its full path; the constructor refuses a
    /// FileInfo whose file does not exist.
    /// </summary>
    public class ErrorLog
    {
        private string _DisplayName;
        FileInfo logFile;

        public ErrorLog(FileInfo LogFile)
        {
            if (LogFile.Exists == false)
            {
                throw new FileNotFoundException("Log File Not Found", LogFile.FullName);
            }

            logFile = LogFile;
            _DisplayName = LogFile.Name;
        }

        public string DisplayName
        {
            get
            {
                return _DisplayName;
            }
        }

        public string Path
        {
            get
            {
                return logFile.FullName;
            }
        }
    }
}
