/*
 * Keeps a name-sorted, license-filtered list of workflow (.cwfx) or report (.crfx) files from the
 * top level of one directory, and raises PropertyChanged when that list is replaced. The
 * constructor hooks a FileSystemWatcher and the license-permission change event, then starts a
 * background pass of UpdateCache. Each file event first drops cached entries whose file is gone or
 * whose path matches the event, then UpdateCache parses matching files not yet in FileLookup and
 * calls UpdateLicensedFiles, which rebuilds LicensedList from FileLookup under the current
 * permissions. WorkflowInfo holds the title, path, GUID and display text taken from each parsed
 * file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Diagnostics;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Windows.Media.Effects;
using System.Windows;
using System.Windows.Controls;
using CalAppPlatform;
using Cal.CalIO;
using System.Threading.Tasks;

namespace CalMAN_Workflow
{
    public class LicensedWorkflowTracker : INotifyPropertyChanged, IDisposable
    {
        //delegate declaration
        public event PropertyChangedEventHandler PropertyChanged;
        readonly FileSystemWatcher FileWatcher;
        readonly AppContext MainAppContext;
        readonly DirectoryInfo workflowDirectory;
        readonly string extension;
        /// <summary>
        /// Chooses which loader UpdateCache uses and which extension is tracked.
        /// </summary>
        readonly TrackerType currentType;
        private bool disposedValue;

        /// <summary>
        /// Dictionary containing unique file paths and the object processed from them
        /// </summary>
        private readonly Dictionary<string, WorkflowInfo> FileLookup = new Dictionary<string, WorkflowInfo>();

        readonly object cacheLocker = new object();
        /// <summary>
        /// Starts empty, so a listener reading LicensedList right after construction sees no
        /// entries until the background pass finishes.
        /// </summary>
        private ReadOnlyCollection<WorkflowInfo> _LicensedList = new ReadOnlyCollection<WorkflowInfo>(new List<WorkflowInfo>());

        /// <summary>
        /// Constructor for the tracking class and initialization of a file watcher and content dictionary.
        /// </summary>
        /// <param name="workflowDirectoryPath">The path to search for changes and to initialize the dictionary of files.</param>
        /// <param name="trackerType">The type corresponding with the content of the tracker.</param>
        public LicensedWorkflowTracker(string workflowDirectoryPath, AppContext mainAppContext, TrackerType trackerType)
        {

            Stopwatch watch = new Stopwatch();
            Cal.CalIO.PerformanceCounters.AllTimers.Add(workflowDirectoryPath + " watch startup", watch);
            this.currentType = trackerType;
            this.workflowDirectory = new DirectoryInfo(workflowDirectoryPath);
            MainAppContext = mainAppContext;
            MainAppContext.LicensedFeatures.PropertyChanged += appLicensing_PropertyChanged;
            // The leading "*." lets one string serve both as the watcher filter and in the
            // comparison in UpdateCache, where "*" + file.Extension for "Plan.cwfx" gives
            // "*.cwfx"; that comparison is case-sensitive, so "Plan.CWFX" is not cached.
            extension = trackerType == TrackerType.Workflow ? "*.cwfx" : "*.crfx";

            try
            {
                FileWatcher = new FileSystemWatcher();
                //Ideally we want to build the list once and then be notified of any changes after, but it doesn't always work reliably
                FileWatcher.Filter = extension;
                FileWatcher.Path = workflowDirectoryPath;
                // File name changes raise Created, Deleted and Renamed; LastWrite raises Changed,
                // which is what catches edits to an existing file.
                FileWatcher.NotifyFilter = NotifyFilters.FileName | NotifyFilters.DirectoryName | NotifyFilters.LastWrite;
                FileWatcher.Changed += new FileSystemEventHandler(FileWatcher_Changed);
                FileWatcher.Renamed += new RenamedEventHandler(FileWatcher_Renamed);
                FileWatcher.Deleted += new FileSystemEventHandler(FileWatcher_Deleted);
                FileWatcher.Created += new FileSystemEventHandler(FileWatcher_Created);
                // Once enabled, the handlers run on thread-pool threads, so they can overlap with
                // the startup parse.
                FileWatcher.EnableRaisingEvents = true;
            }
            catch (Exception ex)
            {
                if (FileWatcher != null)
                {
                    FileWatcher.Changed -= new FileSystemEventHandler(FileWatcher_Changed);
                }
                FileWatcher.Renamed -= new RenamedEventHandler(FileWatcher_Renamed);
                FileWatcher.Deleted -= FileWatcher_Deleted;
                FileWatcher.Created -= new FileSystemEventHandler(FileWatcher_Created);

                // The exception is logged here rather than rethrown.
                AppLogger.WriteExceptionMessage(ex);
            }
            watch.Start();

            using (BackgroundWorker startupWorker = new BackgroundWorker())
            {
                startupWorker.DoWork += starupWorker_DoWork;
                // RunWorkerAsync returns at once, so the constructor finishes before FileLookup is
                // filled.
                startupWorker.RunWorkerAsync();
            }
            watch.Stop();
        }

        void starupWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Initial full scan of the directory.
            UpdateCache();

        }


        void appLicensing_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CurrentPermissions")
            {
                // Only the permission set matters; the list is refiltered from already-parsed
                // entries without reading any file.
                UpdateLicensedFiles();
            }
        }

        void FileWatcher_Created(object sender, FileSystemEventArgs e)
        {
            // A new path is normally not cached yet, so this mainly sweeps entries whose files no
            // longer exist before UpdateCache parses the new file.
            PruneDeletedWorkflows(e.FullPath);
            UpdateCache();
        }

        void FileWatcher_Deleted(object sender, FileSystemEventArgs e)
        {
            // Removes the deleted path; UpdateCache then only has to rebuild the list.
            PruneDeletedWorkflows(e.FullPath);
            UpdateCache();
        }

        void FileWatcher_Renamed(object sender, RenamedEventArgs e)
        {
            // e.FullPath is the new name; the old name is dropped because File.Exists is false for
            // it, and UpdateCache then parses the file under its new path.
            PruneDeletedWorkflows(e.FullPath);
            UpdateCache();
        }

        /// <summary>
        /// File watcher event to disptach a changed event and log the filename of the changed file.
        /// </summary>
        /// <param name="sender">object sending this event (unused)</param>
        /// <param name="e">arguments passed by the file watcher event</param>
        void FileWatcher_Changed(object sender, FileSystemEventArgs e)
        {
            // Removing the changed path is what forces a reparse, because UpdateCache skips any
            // path already in FileLookup.
            PruneDeletedWorkflows(e.FullPath);
            UpdateCache();
        }

        /// <summary>
        /// Remove stale cached workflows from dictionary.
        /// </summary>
        void PruneDeletedWorkflows(string changedWorkflow)
        {
            //[Time Critical] This method runs during FileWatcher events

            List<string> oldWorkflows = new List<string>();
            // Paths are collected first and removed after the loop, because removing from a
            // Dictionary while enumerating its Keys throws InvalidOperationException.
            foreach (string oldPath in FileLookup.Keys)
            {
                //if the workflow doesn't exist, or is a workflow that changed (i.e. it was modified) remove it to be re-added
                if (!File.Exists(oldPath) || oldPath == changedWorkflow)
                {
                    oldWorkflows.Add(oldPath);
                }
            }
            oldWorkflows.ForEach(path => FileLookup.Remove(path));
        }

        /// <summary>
        /// Places all files of the tracked extension and with GUID on the licensed list, then sorts.
        /// </summary>
        void UpdateCache()
        {
            //Basically lights out exception handling to not include this as part of the overall experience
            //should execute very fast
            //[Time Critical] This method runs during FileWatcher events
            string timerPostfix = (" Parse timer");
            string timerName = workflowDirectory.FullName + timerPostfix;

            Stopwatch parseAllTimer = new Stopwatch();
            // Only the first call for this directory registers its stopwatch under this key; on
            // later calls the local stopwatch still runs but is not in the table.
            if (!PerformanceCounters.AllTimers.ContainsKey(timerName)) 
            {
                PerformanceCounters.AllTimers.Add(workflowDirectory.FullName + timerPostfix, parseAllTimer);
            }

            // GetFiles with no pattern lists every file in the top directory only; the extension
            // check happens per file below.
            FileInfo[] fileList = workflowDirectory.GetFiles();
            // Files are parsed concurrently; additions to FileLookup are serialized by
            // lock(FileLookup).
            Parallel.ForEach(fileList, file =>
                {



                // A file is parsed only if it has the tracked extension and its full path is not
                // cached yet, so unchanged files are not reread.
                if ("*" + file.Extension == extension && !FileLookup.ContainsKey(file.FullName) && file.FullName != null)
                {
                    if (currentType == TrackerType.Workflow)
                    {
                        try
                        {
                            parseAllTimer.Start();
                            // Workflows are read through the abridged licensing type, which
                            // carries the GUID, title properties and version needed by
                            // WorkflowInfo.
                            var xmlWF = MainAppContext.WFLoadSave.GetAbr_WorkflowXMLFromPath(file.FullName);
                            parseAllTimer.Stop();
                            // A null result leaves the path uncached, so the next UpdateCache
                            // tries the file again.
                            if (xmlWF != null)
                            {
                                lock (FileLookup)
                                {
                                    // Keyed by full path, the same form PruneDeletedWorkflows
                                    // compares against event paths.
                                    FileLookup.Add(file.FullName, new WorkflowInfo(xmlWF, file.FullName));
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // A file that fails to parse is logged and left out of FileLookup, so
                            // it is retried on every later pass.
                            AppLogger.WriteDebugMessage(UI_IO_DebugDevice.Memory, "***Workflow Deserialize Error***");
                            AppLogger.WriteExceptionMessage(e);
                            //application context probably won't be setup to even display the error
                        }
                    }
                    else
                    {
                        try
                        {
                            var xmlReport = MainAppContext.WFLoadSave.GetReportXMLFromPath(file.FullName);
                            if (xmlReport != null)
                            {
                                lock (FileLookup)
                                {
                                    // Report files produce the same WorkflowInfo shape, with Type
                                    // set to Report.
                                    FileLookup.Add(file.FullName, new WorkflowInfo(xmlReport, file.FullName));
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            AppLogger.WriteDebugMessage(UI_IO_DebugDevice.Memory, "***Workflow Deserialize Error***");
                            AppLogger.WriteExceptionMessage(e);
                            //application context probably won't be setup to even display the error
                        }
                    }
                }
                }
            );
            // Runs even when nothing new was parsed, so entries pruned by the event handlers
            // disappear from the list.
            UpdateLicensedFiles();
        }

        /// <summary>
        /// An entry with no GUID is treated as custom and shown only if custom workflows or reports
        /// are allowed for its type; an entry with a GUID is shown only if that GUID is in the
        /// licensed table and enabled.
        /// </summary>
        private void UpdateLicensedFiles()
        {
            //[Time Critical] This method runs during FileWatcher events
            LicensePermissions perms = MainAppContext.LicensedFeatures.CurrentPermissions;
            List<WorkflowInfo> newList = new List<WorkflowInfo>();
            foreach(WorkflowInfo info in FileLookup.Values)
            {
                // Example: a custom report with empty GUID is added when AllowCustomReport is
                // true, whatever AllowCustomWorkflow says.
                if(string.IsNullOrEmpty(info.GUID))
                {
                    if (info.Type == TrackerType.Workflow && perms.Features.AllowCustomWorkflow)
                    {
                        newList.Add(info);
                    }

                    if (info.Type == TrackerType.Report && perms.Features.AllowCustomReport)
                    {
                        newList.Add(info);
                    }
                }
                else if (MainAppContext.LicensedFeatures.CurrentPermissions.Workflows.LicensedWorkflows.ContainsKey(info.GUID) && MainAppContext.LicensedFeatures.CurrentPermissions.Workflows.LicensedWorkflows[info.GUID].Enabled)
                {
                    // A GUID missing from the table, or present but disabled, is left out.
                    newList.Add(info);
                }
            }

            // Names are ordered with the default string comparer; a new collection is built each
            // time, so the setter below always sees a different reference and raises
            // PropertyChanged.
            LicensedList = new ReadOnlyCollection<WorkflowInfo>(newList.OrderBy(wf => wf.Name).ToList());
        }

        /// <summary>
        /// List of all licensed workflows or reports parsed from the tracked directory, sorted by name
        /// </summary>
        public ReadOnlyCollection<WorkflowInfo> LicensedList
        {
            get { return _LicensedList; }
            set
            {
                // ReadOnlyCollection has no equality overload, so this compares references only.
                if (value != _LicensedList)
                {
                    _LicensedList = value;
                    OnPropertyChanged("LicensedList");
                }
            }
        }

        protected void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposedValue)
            {
                if (disposing)
                {
                    // The watcher is released only on explicit Dispose, not from the finalizer.
                    FileWatcher.Dispose();
                }
                
            }
            // Set on every path, so repeated Dispose calls do nothing more.
            this.disposedValue = true;
        }

        public void Dispose()
        {
            // Do not change this code. Put cleanup code in 'Dispose(bool disposing)'
            Dispose(disposing: true);
            // Dispose already released the watcher, so the finalizer is skipped.
            GC.SuppressFinalize(this);
        }

        ~LicensedWorkflowTracker()
        {
            // Do not change this code. Put cleanup code in 'Dispose(bool disposing)'.
            Dispose(disposing: false);
        }
    }

    /// <summary>
    /// View model for ListBoxItem. Presents the friendly title for a workflow, along with the associated path
    /// </summary>
    public class WorkflowInfo
    {
        /// <summary>
        /// Empty or null marks a custom file for the license check in UpdateLicensedFiles.
        /// </summary>
        public string GUID { get; private set; }
        public string Name { get; private set; }
        public TrackerType Type { get; private set; }
        public string Path { get; private set; }
        public string Description { get; private set; }
        public string DescriptionAndPath { get; private set; }
        public string VersionInfo { get; private set; }

        public WorkflowInfo(XML_Workflow_AbrLicensing info, string fullPath)
        {
            GUID = info.GUID;
            Name = GetTitle(info.Properties);
            Type = TrackerType.Workflow;
            Path = fullPath;
            Description = info.Description;
            VersionInfo = info.WorkflowVersion.ToString();
            // Custom files get a localized suffix appended after the version text.
            if (info.IsCustom) VersionInfo += " " + Cal.CalIO.Localizer.LOC("CUSTOM_WF");

            if (string.IsNullOrEmpty(Description))
            {
                DescriptionAndPath = Path + "\n" + VersionInfo;
            }
            else if (!string.IsNullOrEmpty(Path))
            {
                DescriptionAndPath = Description + "\n\n" + Path + "\n" + VersionInfo;
            }
            else
            {
                DescriptionAndPath = Description + "\n\n" + VersionInfo;
            }
        }

        /// <summary>
        /// Same layout as the workflow constructor, built from a report file.
        /// </summary>
        public WorkflowInfo(XML_ReportWorkflow info, string fullPath)
        {
            GUID = info.GUID;
            Name = GetTitle(info.Properties);
            Type = TrackerType.Report;
            Path = fullPath;
            Description = info.Description;
            VersionInfo = info.WorkflowVersion.ToString();
            if (info.IsCustom) VersionInfo += " " + Cal.CalIO.Localizer.LOC("CUSTOM_WF");

            if (string.IsNullOrEmpty(Description))
            {
                DescriptionAndPath = Path + "\n" + VersionInfo;
            }
            else if (!string.IsNullOrEmpty(Path))
            {
                DescriptionAndPath = Description + "\n\n" + Path + "\n" + VersionInfo;
            }
            else
            {
                DescriptionAndPath = Description + "\n\n" + VersionInfo;
            }
        }

        /// <summary>
        /// Uses the ChartTitle property when present, otherwise the localized UNTITLED text.
        /// </summary>
        public string GetTitle(List<ChildWindowSavedProperty> props)
        {
            string TheTitle;
            ChildWindowSavedProperty titleProperty;
            const string UNTITLED_STRING_KEY = "UNTITLED";

            TheTitle = Cal.CalIO.Localizer.LOC(UNTITLED_STRING_KEY);//"Untitled";
            if (props.TryFindNode("ChartTitle", out titleProperty))
            {
                TheTitle = titleProperty.Value;
            }

            return TheTitle;
        }

        public static bool operator ==(WorkflowInfo lhObj, WorkflowInfo rhObj)
        {
            // If either side is null, the result is true only when both are null.
            if (((object)lhObj) == null || ((object)rhObj) == null) 
            {
                return Object.Equals(lhObj, rhObj);
            }
            // Two entries are equal when path, GUID and version text all match; Name and
            // Description are not compared.
            return lhObj.Path == rhObj.Path && lhObj.GUID == rhObj.GUID && lhObj.VersionInfo == rhObj.VersionInfo;
        }

        public static bool operator !=(WorkflowInfo lhObj, WorkflowInfo rhObj)
        {
            return !(lhObj == rhObj);
        }

        public override bool Equals(object obj)
        {
            return this==(obj as WorkflowInfo);
        }

        public override int GetHashCode()
        {
            // Built from the same three fields as ==, so equal entries give equal hash codes.
            return this.Path.GetHashCode() ^ this.GUID.GetHashCode() ^ this.VersionInfo.GetHashCode();
        }

        //Display string
        public override string ToString()
        {
            // The list display shows the description, path and version text, not the name.
            return DescriptionAndPath;
        }
    }
}
