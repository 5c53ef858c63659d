/*
 * Keeps the list of report sources for one workflow, together with a snapshot of calibration
 * session data, a report timestamp and a set of user fields whose keys follow the owning
 * workflow's user fields. The constructor rebuilds this state from saved XML or from the active
 * calibration session, then makes sure at least two sources exist. ImportData refreshes everything
 * from the live application state and pushes the company logo to the owner. GetSaveData writes the
 * same pieces back out. A static event tells every subscribed report workflow when the company
 * logo bytes change.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Cal.CalDB;
using Cal.CalIO;

namespace CalMAN_Workflow
{
    public class ReportSourcesManager : IDisposable, INotifyPropertyChanged, IUserFieldSource
    {
        /// <summary>
        /// Static, so one raise reaches every subscriber from every instance; subscribers must
        /// detach themselves or they stay referenced.
        /// </summary>
        public static event EventHandler CompanyLogoUpdated;

        private Workflow Owner;
        private AppContext MainAppContext;

        /// <summary>
        /// Threshold for the last ReportSource constructor argument while restoring: the flag is
        /// false while fewer than nine sources have been added and true from the tenth source on.
        /// </summary>
        private int defaultReportSourceCount = 8;
        private ObservableCollection<ReportSource> _AvailableReportSources = new ObservableCollection<ReportSource>();
        public ReadOnlyObservableCollection<ReportSource> AvailableReportSources { get; private set; }

        private DateTimeSource _ReportTime = new DateTimeSource();
        public DateTimeSource ReportTime { get { return _ReportTime; } }

        public event PropertyChangedEventHandler PropertyChanged;
        private WorkflowUserFields _userfields = new WorkflowUserFields();

        /// <summary>
        /// Session data source depends on restoreType: WorkflowOnly always copies the live session,
        /// other types prefer saved data. Any path that leaves ReportSessionData null falls back to
        /// the live session further down.
        /// </summary>
        public ReportSourcesManager(Workflow mainWorkflow, AppContext mainAppContext, XML_ReportSourceManager restoreData, WorkflowSaveRestoreTypes restoreType)
        {
            Owner = mainWorkflow;
            // Any change on the owner's user fields resynchronises this manager's field keys
            // through UserFieldSource_PropertyChanged.
            Owner.UserFieldSource.PropertyChanged += UserFieldSource_PropertyChanged;
            MainAppContext = mainAppContext;

            if (restoreType == WorkflowSaveRestoreTypes.WorkflowOnly)
            {
                ReportSessionData = CalibrationSession_ReportSource.CopyToReportSourceTemp(mainAppContext.ActiveCalibrationSession);
            }
            if (restoreData != null)
            {
                bool useDefault = false;
                if (restoreType != WorkflowSaveRestoreTypes.WorkflowOnly)
                {
                    XML_ReportSource firstSource = restoreData.ReportSources.FirstOrDefault();
                    // Saved data that carries CalibrationSessionData takes priority; otherwise the
                    // company, calibrator and customer data stored on the first saved source are
                    // converted.
                    if (restoreData.CalibrationSessionData != null)
                    {// 7.0 only
                        ReportSessionData = CalibrationSession_ReportSource.CopyToReportSourceTemp(restoreData.CalibrationSessionData);
                    }
                    else if (firstSource != null)
                    {// 6.5 or AA save, data in first source
                        ReportSessionData = CalibrationSession_ReportSource.GetFromOldData(firstSource.CompanyData, firstSource.CalibratorData, firstSource.CustomerData, mainAppContext.ActiveCalibrationSession);
                    }

                    ReportTime.StoredTime = restoreData.ReportTime;
                }
                foreach (var source in restoreData.ReportSources)
                {
                    // Count is read before the Add, so the first nine saved sources (counts 0 to
                    // 8) get false and the tenth (count 9) gets true.
                    useDefault = _AvailableReportSources.Count > defaultReportSourceCount;
                    _AvailableReportSources.Add(new ReportSource(Owner, MainAppContext, source, restoreType, useDefault));
                }
                if (restoreData.userfields != null)
                {
                    UserFieldSource.ResotoreFields(restoreData.userfields);
                }
            }
            // Covers a null restoreData, a non-WorkflowOnly restore with no session data and no
            // sources, and any conversion that returned null.
            if (ReportSessionData == null)
            {
                ReportSessionData = CalibrationSession_ReportSource.CopyToReportSourceTemp(mainAppContext.ActiveCalibrationSession);
            }

            // Must run before the read-only wrapper is created, because AvailableReportSources is
            // still null here and SetupDefaultReportSources works on the backing list.
            SetupDefaultReportSources();
            AvailableReportSources = new ReadOnlyObservableCollection<ReportSource>(_AvailableReportSources);
        }

        /// <summary>
        /// Makes the local field keys match the owner's keys without touching values. First it
        /// drops local fields whose key the owner lacks, then it adds an empty StringUserField for
        /// each owner key missing locally. Removal is collected into a separate list so the
        /// collection is not changed while it is being enumerated.
        /// </summary>
        void UserFieldSource_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            System.Collections.Generic.List<IUserFields> noMatch = new System.Collections.Generic.List<IUserFields>();
            foreach (var feild in UserFieldSource.UserFields)
            {
                var match = Owner.UserFieldSource.UserFields.FirstOrDefault(b => b.Key == feild.Key);

                if (match == null)
                {
                    noMatch.Add(feild);
                }
            }
            foreach (var match in noMatch)
            {
                UserFieldSource.UserFields.Remove(match);

            }
            {
                foreach (var feild in Owner.UserFieldSource.UserFields)
                {
                    var match = UserFieldSource.UserFields.FirstOrDefault(b => b.Key == feild.Key);
                    if (match == null)
                    {
                        UserFieldSource.UserFields.Add(new StringUserField(feild.Key));
                    }
                }
            }
        }

        /// <summary>
        /// Sources are written in their current list order, and the session data and time are the
        /// stored snapshot, not the live session.
        /// </summary>
        public XML_ReportSourceManager GetSaveData(WorkflowSaveRestoreTypes saveType)
        {
            XML_ReportSourceManager Data = new XML_ReportSourceManager();
            Data.CalibrationSessionData = new Calibration_XML(ReportSessionData);
            Data.ReportTime = ReportTime.StoredTime;
            foreach (ReportSource r in AvailableReportSources)
            {
                Data.ReportSources.Add(r.GetSaveData(saveType));
            }

            Data.userfields = UserFieldSource.GetSave();
            return Data;
        }

        /// <summary>
        /// Keeps at least one source: with a count of 1 this is false and RemoveReportSource
        /// refuses.
        /// </summary>
        public bool CanRemoveSource
        {
            get { return AvailableReportSources.Count > 1; }
        }

        /// <summary>
        /// Tops the list up to two sources: an empty list gets a pre and a post source; a list with
        /// one gets only the post source; two or more are left alone.
        /// </summary>
        private void SetupDefaultReportSources()
        {
            if(_AvailableReportSources.Count < 1)
            {
                _AvailableReportSources.Add(new ReportSource(Owner, MainAppContext, XML_ReportSource.GetDefaultSource(Localizer.LOC("REPORT_PRE"), DataSourceMode.Single, MainAppContext), WorkflowSaveRestoreTypes.WorkflowOnly, false));
            }
            if(_AvailableReportSources.Count < 2)
            {
                _AvailableReportSources.Add(new ReportSource(Owner, MainAppContext, XML_ReportSource.GetDefaultSource(Localizer.LOC("REPORT_POST"), DataSourceMode.Single, MainAppContext), WorkflowSaveRestoreTypes.WorkflowOnly, false));
            }
        }

        public ReportSource AddReportSource()
        {
            // Unlike the default sources, user-added ones pass true as the last constructor
            // argument.
            ReportSource r = new ReportSource(Owner, MainAppContext, XML_ReportSource.GetDefaultSource(Localizer.LOC("REPORT_SOURCE"), DataSourceMode.Single, MainAppContext), WorkflowSaveRestoreTypes.WorkflowOnly, true);
            _AvailableReportSources.Add(r);
            // The source count changed, so bindings on CanRemoveSource must re-read it.
            OnPropertyChanged("CanRemoveSource");
            return r;
        }

        /// <summary>
        /// Returns false without disposing when only one source is left, when the source is not
        /// Removable, or when it is not in this list; a removed source is disposed here and must
        /// not be used afterwards.
        /// </summary>
        public bool RemoveReportSource(ReportSource oldSource)
        {
            if (CanRemoveSource && oldSource.Removable && AvailableReportSources.Contains(oldSource))
            {
                if (_AvailableReportSources.Remove(oldSource))
                {
                    oldSource.Dispose();
                    OnPropertyChanged("CanRemoveSource");
                    return true;

                }
            }
            return false;
        }

        private TemporaryCalibration _ReportSessionData;
        public TemporaryCalibration ReportSessionData
        {
            get { return _ReportSessionData; }
            set
            {
                // Reference comparison, so assigning the same object raises no notification.
                if (value != _ReportSessionData)
                {
                    _ReportSessionData = value;
                    OnPropertyChanged("ReportSessionData");
                }
            }
        }

        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Raised with a null sender; handlers must not rely on the sender to find the source of
        /// the change.
        /// </summary>
        public static void OnCmpanyLogoUpdate()
        {
            if (CompanyLogoUpdated != null)
            {
                CompanyLogoUpdated(null, new EventArgs());
            }
        }

        /// <summary>
        /// Pulls everything fresh from the live state. User field values are copied by matching
        /// key, and fields without a match keep their values. Each source imports, the session
        /// snapshot and time are replaced, and the owner's company logo is set from the new
        /// snapshot before the static event fires, so handlers see the updated owner image.
        /// </summary>
        public void ImportData()
        {
            foreach (var feild in UserFieldSource.UserFields)
            {
                var matchingField = Owner.UserFieldSource.UserFields.FirstOrDefault(wfField => wfField.Key == feild.Key);
                if (matchingField != null)
                {
                    feild.Value = matchingField.Value;
                }
            }
            foreach (var r in AvailableReportSources)
            {
                r.ImportData();
            }
            ReportSessionData = CalibrationSession_ReportSource.CopyToReportSourceTemp(MainAppContext.ActiveCalibrationSession);
            ReportTime.StoredTime = DateTime.Now;
            Owner.NamedImages.COMPANY_LOGO.CurrentImageData = ImageByteConverter.GetBytes(ReportSessionData.Identity.Logo);
            OnCmpanyLogoUpdate();
        }
        #region IUserFieldSource Members

        public WorkflowUserFields UserFieldSource
        {
            get { return _userfields; }
        }

        #endregion

        #region IDisposable Members
        protected bool disposedValue = false;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// A second call does nothing. The finalizer path passes false, so it only marks the object
        /// disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposedValue)
            {
                if (disposing)
                {
                    // Every source is disposed before the lists are cleared, so a source removed
                    // earlier through RemoveReportSource is not disposed twice.
                    foreach (var r in AvailableReportSources)
                    {
                        r.Dispose();
                    }
                    _AvailableReportSources = null;
                    _ReportSessionData = null;
                    _ReportTime = null;
                }
            }
            this.disposedValue = true;
        }
        ~ReportSourcesManager()
        {
            Dispose(false);
        }
        #endregion
    }
}
