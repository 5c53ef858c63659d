/*
 * Abstract base shared by workflows. It keeps data restored from a save (UI, IO and DLL versions,
 * original window size, GUID), a restore queue, named images plus the workflow image collection,
 * and a four-part workflow version with change notifications. It watches the application's shared
 * DesignMode checkbox, and once design mode is effectively on it marks the workflow as having
 * entered design mode, which also makes it custom. Subclasses supply ResetSaveInfo and
 * SetSavedPath. ManagedDispose calls the WorkflowBaseManagedDispose hook last, after its own
 * cleanup and the base component's.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Cal.CalIO;
using Cal.CalDB;




namespace CalMAN_Workflow
{
    public abstract class WorkflowBase : WorkflowComponent
    {
        public Version RestoredUIVersion { get; protected set; }
        public Version RestoredIOVersion { get; protected set; }
        public string RestoredDLLVersion { get; protected set; }
        public double OriginalWindowWidth { get; protected set; }
        public double OriginalWindowHeight { get; protected set; }
        public string GUID { get; protected set; }


        /// <summary>
        /// Named after the concrete runtime type; disposed and nulled in ManagedDispose.
        /// </summary>
        private WorkflowChildloadQueue _RestoreQueue;
        public WorkflowChildloadQueue RestoreQueue
        {
            get { return _RestoreQueue; }
        }

        protected NamedWorkflowImagesWithLoader _NamedImages = new NamedWorkflowImagesWithLoader();
        public NamedWorkflowImages NamedImages
        {
            get { return _NamedImages; }
        }
        public CheckBoxProperty DesignMode
        {
            get { return MainAppContext.DesignMode; }
        }
        public WorkflowVersionProperty VersionProp { get; private set; }

        public bool LoadComplete { get; protected set; }

        protected ObservableCollection<WorkflowImage> _WorkflowImages = new ObservableCollection<WorkflowImage>();

        /// <summary>
        /// The flag is restored through the private setter, so a saved true also sets IsCustom to
        /// true.
        /// </summary>
        public WorkflowBase(AppContext mainAppContext, WorkflowComponent parent, IWorklfowComponent_XML savedData)
            : base(mainAppContext, parent, savedData)
        {
            _RestoreQueue = new WorkflowChildloadQueue(GetType().ToString());
            // DesignMode belongs to the application context and is shared, so this subscription is
            // removed again in ManagedDispose.
            DesignMode.PropertyChanged += DesignModeChanged;
            CheckBoxProps.CheckBoxes.Add(DesignMode);
            VersionProp = new WorkflowVersionProperty(this);
            _Properties.Add(VersionProp);
            if (savedData is XML_Workflow)
            {
                HasEnteredDesignMode = ((XML_Workflow)savedData).HasEnteredDesignMode;
            }
            if (savedData is XML_ReportWorkflow)
            {
                HasEnteredDesignMode = ((XML_ReportWorkflow)savedData).HasEnteredDesignMode;
            }
        }

        /// <summary>
        /// Only ever sets the flag; leaving design mode does not clear it. It is cleared only by
        /// ResetSaveState.
        /// </summary>
        void DesignModeChanged(object sender, PropertyChangedEventArgs e)
        {
            if (DesignMode.EffectiveCheck)
            {
                HasEnteredDesignMode = true;
            }
        }

        private bool _HasEnteredDesignMode = false;
        public bool HasEnteredDesignMode
        {
            get { return _HasEnteredDesignMode; }
            // Setting it true forces IsCustom true; setting it false leaves IsCustom unchanged.
            private set
            {
                if (value != _HasEnteredDesignMode)
                {
                    _HasEnteredDesignMode = value;
                    if (value)
                    {//entering design mode made the workflow custom
                        IsCustom = true;
                    }
                    OnPropertyChanged("HasEnteredDesignMode");
                }
            }
        }

        private bool _IsCustom = false;
        public bool IsCustom
        {
            get { return _IsCustom; }
            set
            {
                if (value != _IsCustom)
                {
                    _IsCustom = value;
                    OnPropertyChanged("IsCustom");
                    // WorkflowVersion includes a custom suffix, so its displayed text changes with
                    // this flag.
                    OnPropertyChanged("WorkflowVersion");
                }
            }
        }
        private string _Description;
        public string Description
        {
            get { return _Description; }
            set
            {
                if (value != _Description)
                {
                    _Description = value;
                    OnPropertyChanged("Description");
                }
            }
        }

        public ObservableCollection<WorkflowImage> WorkflowImages
        {
            get
            {
                return _WorkflowImages;
            }
        }

        /// <summary>
        /// With WorkflowOnly, the company logo is taken from the active session's identity and the
        /// static event lets every report workflow copy it. Named images are then added only if
        /// they are not already in the collection.
        /// </summary>
        protected void AddNamedImages(WorkflowSaveRestoreTypes restoreType)
        {
            _NamedImages.InitializeImages();
            if (restoreType == WorkflowSaveRestoreTypes.WorkflowOnly)
            {
                NamedImages.COMPANY_LOGO.CurrentImageData = ImageByteConverter.GetBytes(MainAppContext.ActiveCalibrationSession.Identity.Logo);
                ReportSourcesManager.OnCmpanyLogoUpdate();
            }
            foreach (WorkflowImage img in NamedImages.GetCurrentImages())
            {
                if (!WorkflowImages.Contains(img))
                {
                    WorkflowImages.Add(img);
                }
            }
        }

        /// <summary>
        /// Each image without a UniqueID throws; images whose ID is already present are skipped.
        /// New ones are inserted at index 0, so saved [A, B] ends up as B, A, followed by the
        /// existing images. Images inserted before an exception stay in the list.
        /// </summary>
        protected void AddImagesInIndexedOrder(XML_WorkflowImage[] savedImages)
        {
            WorkflowImage insert;
            for (int i = 0; i < savedImages.Length; i++)
            {
                if (string.IsNullOrEmpty(savedImages[i].UniqueID))
                {
                    throw new Exception("Cannot import Layout with an boxIcon that doesn't have a GUID");
                }
                if (!WorkflowImages.Any(image => image.UniqueID == savedImages[i].UniqueID))
                {
                    
                    insert = _NamedImages.CreateWorkflowImage(savedImages[i]);
                    if (insert != null && !WorkflowImages.Contains(insert))
                    {
                        WorkflowImages.Insert(0,insert);
                    }
                    else
                    {
                        throw new Exception("saved iamge is null");
                    }

                }
            }
        }

        /// <summary>
        /// Only Title changes reset the save info; other TitleProp properties are ignored.
        /// </summary>
        protected void TitleProp_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Title")
            {
                ResetSaveInfo();
            }
        }

        protected abstract void ResetSaveInfo();

        /// <summary>
        /// The flag is cleared only while design mode is not effectively on; IsCustom is not
        /// changed.
        /// </summary>
        public virtual void ResetSaveState()
        {
            if (!DesignMode.EffectiveCheck)
            {
                HasEnteredDesignMode = false;
            }
        }

        private Version _WorkflowVersion = new Version(1, 0, 0, 0);
        protected Version WorkflowVersionInternal
        {
            get
            {
                return _WorkflowVersion;
            }
            set
            {
                // Version compares by value, so assigning an equal version raises no
                // notifications.
                if (value != _WorkflowVersion)
                {
                    _WorkflowVersion = value;
                    OnPropertyChanged("WorkflowVersion");
                    OnPropertyChanged("MajorVersion");
                    OnPropertyChanged("MinorVersion");
                    OnPropertyChanged("BuildVersion");
                    OnPropertyChanged("RevisionVersion");
                    OnPropertyChanged("WorkflowVersionInternal");
                }
            }
        }

        public string WorkflowVersion
        {
            get
            {
                string workflowversion = WorkflowVersionInternal.ToString();
                if (IsCustom)
                {
                    workflowversion += " "+Localizer.LOC("CUSTOM_WF");
                }
                return workflowversion;
            }
        }

        public int MajorVersion
        {
            get { return WorkflowVersionInternal.Major; }
            set
            {
                if (value != MajorVersion)
                {
                    // The four-part Version constructor rejects negative parts, so this needs all
                    // four parts present; a version restored with fewer parts reports -1 for the
                    // missing ones and this throws.
                    WorkflowVersionInternal = new Version(value, _WorkflowVersion.Minor, _WorkflowVersion.Build, _WorkflowVersion.Revision);
                    OnPropertyChanged("MajorVersion");
                }
            }
        }
        public int MinorVersion
        {
            get { return WorkflowVersionInternal.Minor; }
            set
            {
                if (value != MinorVersion)
                {
                    WorkflowVersionInternal = new Version(WorkflowVersionInternal.Major, value, WorkflowVersionInternal.Build, WorkflowVersionInternal.Revision);
                    OnPropertyChanged("MinorVersion");
                }
            }
        }
        public int BuildVersion
        {
            get { return WorkflowVersionInternal.Build; }
            set
            {
                if (value != BuildVersion)
                {
                    WorkflowVersionInternal = new Version(WorkflowVersionInternal.Major, WorkflowVersionInternal.Minor, value, WorkflowVersionInternal.Revision);
                    OnPropertyChanged("BuildVersion");
                }
            }
        }
        /// <summary>
        /// Read-only here; it changes only through IncrementWorkflowVersion or when the whole
        /// version is replaced.
        /// </summary>
        public int RevisionVersion
        {
            get { return WorkflowVersionInternal.Revision; }
        }

        public abstract void SetSavedPath(FileInfo filePath);

        public void IncrementWorkflowVersion()
        {
            int r = WorkflowVersionInternal.Revision + 1;
            WorkflowVersionInternal = new Version(WorkflowVersionInternal.Major, WorkflowVersionInternal.Minor, WorkflowVersionInternal.Build, r);
        }

        protected sealed override void ManagedDispose()
        {
            // The DesignMode getter reads MainAppContext, so unsubscribing without a context would
            // throw.
            if (MainAppContext != null)
            {
                DesignMode.PropertyChanged -= DesignModeChanged;
            }

            _RestoreQueue.Dispose();
            _RestoreQueue = null;
            base.ManagedDispose();
            // The subclass hook runs last, after the queue and the base component have already
            // been disposed.
            WorkflowBaseManagedDispose();
        }
        /// <summary>
        /// "Override this method to dispose of inherited members in the Workflow Base type that is being destructed"
        /// </summary>
        protected virtual void WorkflowBaseManagedDispose()
        {
        }
    }
}
