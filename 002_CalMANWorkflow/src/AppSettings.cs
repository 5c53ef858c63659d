/*
 * Persists application-wide settings to an XML file: UI preferences, the last connected meters,
 * source and display, and version-check state. GetSettings loads the file or builds defaults, then
 * attaches the path, configuration manager and context manager, and only then enables saving.
 * After that, the whole file is rewritten on any notifying property change, on any change reported
 * by Preferences, and on hardware connection changes. The hardware read at load is copied to the
 * Restored properties, so callers keep the startup values while the Current properties track live
 * connections. CloseSettings writes a last time and detaches from the context manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using Cal.CalIO;
using System.Xml.Serialization;
using System.Windows.Controls;
using System.Xml;

namespace CalMAN_Workflow {
    public class AppSettings : INotifyPropertyChanged {
        #region PropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The context manager whose PropertyChanged is watched; it is held so the handler can be
        /// removed when the manager is replaced or on close.
        /// </summary>
        private Cal.CalIO.ContextManager _contextManager = null;
        /// <summary>
        /// Set last in GetSettings; while false, setters run by XML deserialization still call
        /// Save, but nothing is written.
        /// </summary>
        bool inited = false;//Don't save anything until all is read
        /// <summary>
        /// Removes the handler from the previous manager before adding it to the new one, so
        /// passing the same manager again never leaves two subscriptions; passing null only
        /// detaches.
        /// </summary>
        private void MonitorContextManager(Cal.CalIO.ContextManager contextManager) {
            if (_contextManager != null) {
                _contextManager.PropertyChanged -= contextManager_PropertyChanged;
            }
            _contextManager = contextManager;

            if (_contextManager != null) {
                _contextManager.PropertyChanged += contextManager_PropertyChanged;
            }
        }
        private void contextManager_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            ContextManager_PropertyChanged(e);
        }
        /// <summary>
        /// Reacts only to the three hardware response properties and ignores all other names.
        /// CurrentMeters is replaced only when at least one connected, non-simulated meter is
        /// found, so when every meter disconnects the last saved list stays. Display and source are
        /// likewise updated only while connected. The file is saved after each such event, whether
        /// or not anything changed.
        /// </summary>
        private void ContextManager_PropertyChanged(PropertyChangedEventArgs e) {
            switch (e.PropertyName) {
                case "ConnectedMeterResponses":
                case "DisplayResponse":
                case "SourceResponse":
                    List<Cal.CalIO.XML_MeterInit> responses = new List<XML_MeterInit>();
                    foreach (Cal.CalIO.MeterHardwareResponse curMeter in _contextManager.ConnectedMeterResponses) {
                        //Only store one-time-connected hardware. Devices that have to be reconnected each time will be done through hardware selection
                        if (curMeter.Status == HardwareConnectionStatus.Connected && !curMeter.IsSimulated) {
                            responses.Add(curMeter.XMLInit);
                        }
                    }
                    if (responses.Count > 0) {
                        this.CurrentMeters = responses.ToArray();
                    }
                    if (_contextManager.DisplayResponse.Status == HardwareConnectionStatus.Connected) {
                        CurrentDisplay = _contextManager.DisplayResponse.XMLInit;
                    }
                    if (_contextManager.SourceResponse.Status == HardwareConnectionStatus.Connected) {
                        CurrentSource = _contextManager.SourceResponse.XMLInit;
                    }
                    this.Save();
                    break;
            }
        }
        /// <summary>
        /// Any change inside the Preferences object rewrites the settings file, subject to the
        /// checks in Save.
        /// </summary>
        private void Child_Setting_Changed(object sender, PropertyChangedEventArgs e) {
            Save();
        }
        #endregion

        #region IUI_PropertyViewModel Members
        public AppSettings() {
        }

        /// <summary>
        /// Not serialized; GetSettings sets it and CloseSettings clears it, which stops any further
        /// saves.
        /// </summary>
        [XmlIgnore]
        private string CurrentPath { get; set; }
        [XmlIgnore]
        private ConfigurationManager ConfigManager { get; set; }
        /// <summary>
        /// Writes only after loading has finished, while a path is set and a configuration manager
        /// is attached; otherwise the call does nothing.
        /// </summary>
        private void Save() {
            if (inited && !String.IsNullOrEmpty(CurrentPath) && this.ConfigManager != null) {
                SaveAppSettings(CurrentPath, this, ConfigManager);
            }
        }
        Preferences _UI_Preferences;
        [XmlElement("Preferences")]
        public Preferences UI_Preferences {
            get { return _UI_Preferences; }
            set {
                // Moves the change subscription from the old Preferences object to the new one, so
                // only the current object triggers saves.
                if (_UI_Preferences != value) {
                    if (_UI_Preferences != null) {
                        _UI_Preferences.PropertyChanged -= Child_Setting_Changed;
                    }
                    _UI_Preferences = value;
                    _UI_Preferences.PropertyChanged += Child_Setting_Changed;
                    this.OnPropertyChanged("UI_Preferences");
                }
            }
        }
        /// <summary>
        /// Written as repeated LastMeter elements without a wrapper. These three auto-properties
        /// raise no change event, so assigning them saves nothing; the context-manager handler
        /// calls Save explicitly.
        /// </summary>
        [XmlElement("LastMeter")]
        public XML_MeterInit[] CurrentMeters { get; set; }
        [XmlElement("LastSource")]
        public XML_SourceInit CurrentSource { get; set; }
        [XmlElement("LastDisplay")]
        public XML_DisplayInit CurrentDisplay { get; set; }
        /// <summary>
        /// Snapshot of the hardware read from the file at load; it is not serialized and is not
        /// changed by later connection events.
        /// </summary>
        [XmlIgnore]
        public XML_MeterInit[] RestoredMeters { get; private set; }
        [XmlIgnore]
        public XML_SourceInit RestoredSource { get; private set; }
        [XmlIgnore]
        public XML_DisplayInit RestoredDisplay { get; private set; }

        DateTime _LastVersionCheck;
        [XmlElement("LastVersionCheck")]
        public DateTime LastVersionCheck {
            get { return _LastVersionCheck; }
            set {
                if (_LastVersionCheck != value) {
                    _LastVersionCheck = value;
                    this.OnPropertyChanged("LastVersionCheck");
                }
            }
        }
        System.Version _LastVersionFound;
        [XmlElement("LastVersionFound")]
        public System.Version LastVersionFound {
            get { return _LastVersionFound; }
            set {
                if (_LastVersionFound!= value) {
                    _LastVersionFound= value;
                    this.OnPropertyChanged("LastVersionFound");
                }
            }
        }
        bool _DoAutoVersionCheck = true;
        [XmlElement("DoAutoVersionCheck")]
        public bool DoAutoVersionCheck {
            get { return _DoAutoVersionCheck; }
            set {
                if (_DoAutoVersionCheck != value) {
                    _DoAutoVersionCheck = value;
                    this.OnPropertyChanged("DoAutoVersionCheck");
                }
            }
        }

        /// <summary>
        /// Unlike the colorspace options, a notification here also saves. Each real change to
        /// LastVersionCheck, LastVersionFound, DoAutoVersionCheck or UI_Preferences therefore
        /// rewrites the file once loading is complete.
        /// </summary>
        private void OnPropertyChanged(string propertyName) {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (null != handler)
                handler(this, new PropertyChangedEventArgs(propertyName));
            Save();
        }

        #endregion
        /// <summary>
        /// All three arguments are required. The fresh instance is replaced by the deserialized one
        /// when the file reads. If reading throws for any reason, the fresh instance is kept and
        /// given default Preferences: current UI language, left panel pinned, right panel unpinned,
        /// last workflow loaded at start, shortcuts on, and new default colorspace options.
        /// </summary>
        public static AppSettings GetSettings(string path, ConfigurationManager configManager, ContextManager contextManager) {
            if (String.IsNullOrWhiteSpace(path)) { throw new ArgumentNullException("path"); }
            if (configManager == null) { throw new ArgumentNullException("configManager"); }
            if (contextManager == null) { throw new ArgumentNullException("contextManager"); }
            AppSettings settings = null;
            settings = new AppSettings();
            try {
                settings = (AppSettings)CalXML_Writer.GetSerializedData(typeof(AppSettings), path);
            } catch (Exception) {
                //Settings were not available, default.
                settings.UI_Preferences = new Preferences() {
                    language = System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName,
                    LeftPanelPinned = true,
                    RightPanelPinned = false,
                    WorkflowLoadMode = AppWorkflowLoadModes.LoadLast,
                    EnableKeyboardShortcuts = true,
                    UI_OptionsSource = new AppColorspaceSettings()
                };
            }

            // Wiring happens only after deserialization, so setters run during loading cannot save
            // or react to hardware events; inited is set last for the same reason.
            settings.CurrentPath = path;
            settings.ConfigManager = configManager;
            settings.MonitorContextManager(contextManager);
            settings.RestoredMeters = settings.CurrentMeters;
            settings.RestoredSource = settings.CurrentSource;
            settings.RestoredDisplay = settings.CurrentDisplay;
            settings.inited = true;
            return settings;
        }
        /// <summary>
        /// Saves once more while the path is still set, then detaches from the context manager and
        /// clears the path so later changes are no longer written.
        /// </summary>
        public void CloseSettings() {
            Save();
            MonitorContextManager(null);
            CurrentPath = null;
        }
        /// <summary>
        /// Serializes the whole object, including Preferences and its options, to the path; a blank
        /// path is skipped.
        /// </summary>
        private static void SaveAppSettings(string path, AppSettings apps, ConfigurationManager myConfigManager) {
            if (!String.IsNullOrWhiteSpace(path)) {
                CalXML_Writer.WriteXMLString(path, apps, false);
            }
        }
    }
}
