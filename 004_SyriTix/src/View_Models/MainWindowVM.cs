/*
 * Backs the main window of a tool that reads, edits and writes a server's XML configuration and
 * shows live dashboard values. The configuration lives in one XDocument, which is the single
 * source of truth. Form properties and InstitutionVM objects are filled from it by parseXmlDoc and
 * written back into it by writeXmlDoc. ConfigXmlDocText is its indented text, which the XML tab
 * edits and updateXmlDoc parses back, so the tab switch and the write command decide which side
 * wins. Server calls run as async void commands guarded by IsBusy, while a never-ending loop polls
 * version, device counts and institution interfaces every two seconds.
 */
using SyriTix.Windows;
using CCWirelessServerToolsBase.MVVM;
using CCWirelessServerToolsBase.ViewModel_Base;
using CCWirelessServerCiLib.Data_Objects;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;

namespace SyriTix.View_Models
{
    internal class MainWindowVM : ServerConnectionViewModelBase
    {
        public const string GATEWAY_SEARCH_CODE = "CCMMEI";

        /// <summary>
        /// A plain StringWriter reports UTF-16 as its Encoding, so an XmlWriter over it would
        /// declare utf-16; this override makes it report UTF-8 instead.
        /// </summary>
        private class Utf8StringWriter : StringWriter
        {
            public override System.Text.Encoding Encoding
            {
                get { return System.Text.Encoding.UTF8; }
            }
        }

        /// <summary>
        /// The window is kept so tab identity can be compared against its XML tab item.
        /// </summary>
        public MainWindowVM(MainWindow window)
            : base()
        {
            _window = window;
            // An empty string never parses, and no document exists yet, so this installs a default
            // document with a bare Settings root; parseXmlDoc then runs on it and the text is
            // generated, so every later step can rely on a document with a root.
            updateXmlDoc("");
            // The returned task is not awaited, so the constructor returns at the loop's first
            // delay and the loop keeps running on its own for as long as the process lives.
            DashboardValuesRefreshTask();
        }

        public Task<string> TestDBConnectionString(string connectionString)
        {
            return ServerConnection.TestDBConnectionString(connectionString);
        }

        #region Tab-independent properties

        /// <summary>
        /// Indented text of ConfigXmlDoc shown in the XML tab; edits typed there reach the document
        /// only when updateXmlDoc parses them.
        /// </summary>
        private string _ConfigXmlDocText = "";
        public string ConfigXmlDocText
        {
            get { return _ConfigXmlDocText; }
            set
            {
                string old = _ConfigXmlDocText;
                _ConfigXmlDocText = value;
                if (old != value)
                {
                    NotifyPropertyChanged("ConfigXmlDocText");
                }
            }
        }

        private System.Windows.Controls.TabItem _SelectedTabItem = null;
        /// <summary>
        /// The setter raises no change notification. Entering the XML tab pushes the form values
        /// into the document and regenerates the text; leaving it parses the text back, and if that
        /// text does not parse, the existing document is kept and the text is regenerated from it,
        /// discarding the edits.
        /// </summary>
        public System.Windows.Controls.TabItem SelectedTabItem
        {
            get { return _SelectedTabItem; }
            set
            {
                System.Windows.Controls.TabItem old = _SelectedTabItem;
                _SelectedTabItem = value;
                if (ReferenceEquals(_SelectedTabItem, Window.tiXmlView))
                {
                    writeXmlDoc();
                }
                if (ReferenceEquals(old, Window.tiXmlView))
                {
                    updateXmlDoc(ConfigXmlDocText);
                }
            }
        }

        /// <summary>
        /// Shared guard for all server commands; each one returns at once while it is true, and
        /// clears it in its finally block.
        /// </summary>
        private bool _IsBusy = false;
        public bool IsBusy
        {
            get { return _IsBusy; }
            set
            {
                bool old = IsBusy;
                _IsBusy = value;
                if (old != value)
                {
                    NotifyPropertyChanged("IsBusy");
                }
            }
        }
        private string _ServerVersionString = "?";
        public string ServerVersionString
        {
            get { return _ServerVersionString; }
            set
            {
                string old = _ServerVersionString;
                _ServerVersionString = value;
                if (old != value)
                {
                    NotifyPropertyChanged("ServerVersionString");
                }
            }
        }
        private string _NumberOfOnlineDevicesString = "?";
        public string NumberOfOnlineDevicesString
        {
            get { return _NumberOfOnlineDevicesString; }
            set
            {
                string old = _NumberOfOnlineDevicesString;
                _NumberOfOnlineDevicesString = value;
                if (old != value)
                {
                    NotifyPropertyChanged("NumberOfOnlineDevicesString");
                }
            }
        }
        private List<AvailableInstitutionVM> _AvailableInstitutions = new List<AvailableInstitutionVM>();
        /// <summary>
        /// Replaced by a new list on every dashboard round, so the reference comparison makes each
        /// round raise a notification.
        /// </summary>
        public List<AvailableInstitutionVM> AvailableInstitutions
        {
            get
            {
                return _AvailableInstitutions;
            }
            set
            {
                List<AvailableInstitutionVM> old = _AvailableInstitutions;
                // Null is stored as an empty list, but the comparison uses the incoming null, so
                // because the field is never null, assigning null always notifies, even when the
                // list was already empty.
                _AvailableInstitutions = value ?? new List<AvailableInstitutionVM>();
                if (old != value)
                {
                    NotifyPropertyChanged("AvailableInstitutions");
                }
            }
        }

        #endregion

        #region ServerConfiguration Properties

        /// <summary>
        /// Read from the Application element but never written back by writeXmlDoc; null when the
        /// element or the attribute is missing.
        /// </summary>
        private string _ServerInstanceID = null;
        public string ServerInstanceID
        {
            get { return _ServerInstanceID; }
            set
            {
                string old = _ServerInstanceID;
                _ServerInstanceID = value;
                if (old != value)
                {
                    NotifyPropertyChanged("ServerInstanceID");
                }
            }
        }
        /// <summary>
        /// Null when the attribute is missing or does not parse as a uint; writeXmlDoc turns null
        /// back into a removed attribute.
        /// </summary>
        private uint? _UpdateCheckInterval = null;
        public uint? UpdateCheckInterval
        {
            get { return _UpdateCheckInterval; }
            set
            {
                uint? old = _UpdateCheckInterval;
                _UpdateCheckInterval = value;
                if (old != value)
                {
                    NotifyPropertyChanged("UpdateCheckInterval");
                }
            }
        }
        /// <summary>
        /// Null when the attribute is missing or out of the ushort range; for example, "70000"
        /// overflows and gives null.
        /// </summary>
        private ushort? _ControlInterfacePort = null;
        public ushort? ControlInterfacePort
        {
            get { return _ControlInterfacePort; }
            set
            {
                ushort? old = _ControlInterfacePort;
                _ControlInterfacePort = value;
                if (old != value)
                {
                    NotifyPropertyChanged("ControlInterfacePort");
                }
            }
        }

        #endregion

        #region ServerConfiguration Handling

        private XDocument _ConfigXmlDoc = null;
        private readonly MainWindow _window;

        private MainWindow Window
        {
            get { return (_window); }
        }

        /// <summary>
        /// Assigning a different instance reparses it into the form properties and institutions;
        /// assigning the same instance does nothing, so callers must hand in a new document to
        /// refresh the form.
        /// </summary>
        private XDocument ConfigXmlDoc
        {
            get { return _ConfigXmlDoc; }
            set
            {
                XDocument old = _ConfigXmlDoc;
                _ConfigXmlDoc = value;
                if (!ReferenceEquals(old, value))
                {
                    parseXmlDoc();
                }
            }
        }

        /// <summary>
        /// Cached element references into the current document; parseXmlDoc resets them, and
        /// AddInstitution and updateApplicationElement add new elements under them so the edits
        /// land in the live document.
        /// </summary>
        private XElement SettingsXmlElement { get; set; } = null;

        private XElement ApplicationXmlElement { get; set; } = null;

        private XElement InstitutionsXmlElement { get; set; } = null;

        private RelayCommand _ReadServerConfigurationCommand = null;
        public System.Windows.Input.ICommand ReadServerConfigurationCommand
        {
            get
            {
                if (_ReadServerConfigurationCommand == null)
                {
                    _ReadServerConfigurationCommand = new RelayCommand((p) => ReadServerConfiguration(), null);
                }
                return _ReadServerConfigurationCommand;
            }
        }
        /// <summary>
        /// Async void, so every exception must be caught here. On failure, updateXmlDoc("") finds a
        /// document already present and keeps it, so a failed read leaves the previous
        /// configuration in place and only regenerates its text.
        /// </summary>
        private async void ReadServerConfiguration()
        {
            // Commands have no CanExecute, so a second command while one is running ends up here
            // and returns at once.
            if (IsBusy)
                return;

            try
            {
                IsBusy = true;
                string configurationText = await ServerConnection.ReadServerConfiguration();
                updateXmlDoc(configurationText);
            }
            catch (Exception ex)
            {
                updateXmlDoc("");
                System.Windows.MessageBox.Show("ReadServerConfiguration failed with the following error:" + Environment.NewLine + ex.Message,
                                                "Error", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private RelayCommand _WriteServerConfigurationCommand = null;
        public System.Windows.Input.ICommand WriteServerConfigurationCommand
        {
            get
            {
                if (_WriteServerConfigurationCommand == null)
                {
                    _WriteServerConfigurationCommand = new RelayCommand((p) => WriteServerConfiguration(), null);
                }
                return _WriteServerConfigurationCommand;
            }
        }
        /// <summary>
        /// Same busy guard as ReadServerConfiguration.
        /// </summary>
        private async void WriteServerConfiguration()
        {
            if (IsBusy)
                return;

            try
            {
                IsBusy = true;
                // Whichever side the user edited wins: on the XML tab the typed text is parsed
                // into a new document, elsewhere the form values are written into the current one.
                // If the typed text does not parse, the previous document is kept, and that is
                // what gets sent.
                if (ReferenceEquals(SelectedTabItem, Window.tiXmlView))
                {
                    updateXmlDoc(ConfigXmlDocText);
                }
                else
                {
                    writeXmlDoc();
                }
                updateConfigDocText();
                // The server answers with a pair: whether a restart is needed, and the
                // configuration text it now holds, which replaces the local document.
                var result = await ServerConnection.WriteServerConfiguration(true, ConfigXmlDocText);
                bool restartRequired = result.Item1;
                string updatedConfigurationText = result.Item2;
                updateXmlDoc(updatedConfigurationText);
                if (restartRequired)
                {
                    System.Windows.MessageBox.Show("A complete restart of the Wireless Server is required for the new settings to take effect.");
                }
            }
            catch (Exception ex)
            {
                // Regenerates the text from the document as it stood before the call, so the XML
                // tab shows what is held locally.
                updateConfigDocText();
                System.Windows.MessageBox.Show("WriteServerConfiguration failed with the following error:" + Environment.NewLine + ex.Message,
                                                "Error", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
            }
            finally
            {
                IsBusy = false;
            }
        }

        #endregion


        #region Mobility-Monitoring Control

        private RelayCommand _StartMobilityMonitoringCommunicationCommand = null;
        public System.Windows.Input.ICommand StartMobilityMonitoringCommunicationCommand
        {
            get
            {
                if (_StartMobilityMonitoringCommunicationCommand == null)
                {
                    _StartMobilityMonitoringCommunicationCommand = new RelayCommand((p) => StartMobilityMonitoringCommunication(), null);
                }
                return _StartMobilityMonitoringCommunicationCommand;
            }
        }
        /// <summary>
        /// Uses the same guard and error-display pattern as the configuration commands; nothing in
        /// the view model changes on success.
        /// </summary>
        private async void StartMobilityMonitoringCommunication()
        {
            if (IsBusy)
                return;

            try
            {
                IsBusy = true;
                await ServerConnection.StartMobilityMonitoringCommunication();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("StartMobilityMonitoringCommunication failed with the following error:" + Environment.NewLine + ex.Message,
                                                "Error", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private RelayCommand _StopMobilityMonitoringCommunicationCommand = null;
        public System.Windows.Input.ICommand StopMobilityMonitoringCommunicationCommand
        {
            get
            {
                if (_StopMobilityMonitoringCommunicationCommand == null)
                {
                    _StopMobilityMonitoringCommunicationCommand = new RelayCommand((p) => StopMobilityMonitoringCommunication(), null);
                }
                return _StopMobilityMonitoringCommunicationCommand;
            }
        }
        /// <summary>
        /// Mirror of StartMobilityMonitoringCommunication, with the same busy guard and the same
        /// error display.
        /// </summary>
        private async void StopMobilityMonitoringCommunication()
        {
            if (IsBusy)
                return;

            try
            {
                IsBusy = true;
                await ServerConnection.StopMobilityMonitoringCommunication();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("StopMobilityMonitoringCommunication failed with the following error:" + Environment.NewLine + ex.Message,
                                                "Error", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
            }
            finally
            {
                IsBusy = false;
            }
        }

        #endregion

        #region Institutions

        /// <summary>
        /// Internal list edited by this class; the public read-only wrapper is created once and
        /// tracks every change made to it.
        /// </summary>
        private readonly ObservableCollection<InstitutionVM> _Institutions = new ObservableCollection<InstitutionVM>();
        private ReadOnlyObservableCollection<InstitutionVM> _ReadOnlyInstitutions = null;
        private ObservableCollection<InstitutionVM> InternalInstitutions
        {
            get { return (_Institutions); }
        }
        public ReadOnlyObservableCollection<InstitutionVM> Institutions
        {
            get
            {
                if (_ReadOnlyInstitutions == null)
                {
                    _ReadOnlyInstitutions = new ReadOnlyObservableCollection<InstitutionVM>(InternalInstitutions);
                }
                return _ReadOnlyInstitutions;
            }
        }
        /// <summary>
        /// These change only the view-model list; the XML element of a removed institution stays in
        /// the document until writeXmlDoc prunes it.
        /// </summary>
        public void AddInstitution(InstitutionVM institution) { InternalInstitutions.Add(institution); }
        public void RemoveInstitution(InstitutionVM institution) { InternalInstitutions.Remove(institution); }

        private InstitutionVM _SelectedInstitution = null;
        public InstitutionVM SelectedInstitution
        {
            get { return _SelectedInstitution; }
            set
            {
                InstitutionVM old = _SelectedInstitution;
                _SelectedInstitution = value;
                if (!ReferenceEquals(old, value))
                {
                    NotifyPropertyChanged("SelectedInstitution");
                }
            }
        }

        private RelayCommand _AddNewInstitutionCommand = null;
        public System.Windows.Input.ICommand AddNewInstitutionCommand
        {
            get
            {
                if (_AddNewInstitutionCommand == null)
                {
                    _AddNewInstitutionCommand = new RelayCommand((p) => AddInstitution(), null);
                }
                return _AddNewInstitutionCommand;
            }
        }
        /// <summary>
        /// Adds an Institution element to the live document at once, creating the Institutions
        /// container under Settings if it is missing. SettingsXmlElement is never null here,
        /// because updateXmlDoc always leaves a document with a root. The text is not regenerated
        /// until the next writeXmlDoc.
        /// </summary>
        private void AddInstitution()
        {
            if (InstitutionsXmlElement == null)
            {
                InstitutionsXmlElement = new XElement("Institutions");
                SettingsXmlElement.Add(InstitutionsXmlElement);
            }
            XElement institutionXmlElement = new XElement("Institution");
            institutionXmlElement.SetAttributeValue("Name", "New Institution");
            InstitutionsXmlElement.Add(institutionXmlElement);

            InstitutionVM institution = new InstitutionVM(this, institutionXmlElement);
            AddInstitution(institution);
            SelectedInstitution = institution;
            // Opens the edit dialog on the new entry straight away, because it was just made the
            // selection.
            EditInstitution();
        }

        private RelayCommand _DeleteSelectedInstitutionCommand = null;
        public System.Windows.Input.ICommand DeleteSelectedInstitutionCommand
        {
            get
            {
                if (_DeleteSelectedInstitutionCommand == null)
                {
                    _DeleteSelectedInstitutionCommand = new RelayCommand((p) => DeleteInstitution(), null);
                }
                return _DeleteSelectedInstitutionCommand;
            }
        }
        /// <summary>
        /// Removes only the view model; the element is dropped from the XML on the next
        /// writeXmlDoc. The selection then moves to the first remaining institution, or to null
        /// when none is left.
        /// </summary>
        private void DeleteInstitution()
        {
            if (SelectedInstitution != null)
            {
                RemoveInstitution(SelectedInstitution);
            }
            SelectedInstitution = Institutions?.FirstOrDefault();
        }

        private RelayCommand _EditSelectedInstitutionCommand = null;
        public System.Windows.Input.ICommand EditSelectedInstitutionCommand
        {
            get
            {
                if (_EditSelectedInstitutionCommand == null)
                {
                    _EditSelectedInstitutionCommand = new RelayCommand((p) => EditInstitution(), null);
                }
                return _EditSelectedInstitutionCommand;
            }
        }
        /// <summary>
        /// Modal, so this returns only after the dialog closes; the dialog binds directly to the
        /// selected InstitutionVM.
        /// </summary>
        private void EditInstitution()
        {
            if (SelectedInstitution == null)
                return;

            InstitutionConfigurationWindow window = new InstitutionConfigurationWindow()
            {
                DataContext = SelectedInstitution
            };
            window.ShowDialog();
        }

        private RelayCommand _AddNewTinyMeshNetCommand = null;
        public System.Windows.Input.ICommand AddNewTinyMeshNetCommand
        {
            get
            {
                if (_AddNewTinyMeshNetCommand == null)
                {
                    // Does nothing when no institution is selected.
                    _AddNewTinyMeshNetCommand = new RelayCommand((p) => { if (SelectedInstitution != null) SelectedInstitution.AddNewTinyMeshNet(); }, null);
                }
                return _AddNewTinyMeshNetCommand;
            }
        }

        #endregion

        #region ServerConnectionViewModelBase interface

        /// <summary>
        /// Loads the configuration as soon as a connection is made. The call is async void and not
        /// awaited, and it is skipped silently if another command is busy.
        /// </summary>
        protected override void OnConnected()
        {
            base.OnConnected();
            ReadServerConfiguration();
        }

        protected override void OnConnectionErrorMessage(Exception ex)
        {
            base.OnConnectionErrorMessage(ex);

            System.Windows.MessageBox.Show(ex.Message, "Connection Error", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
        }

        #endregion


        #region XML Handling

        /// <summary>
        /// Any failure, from an XmlException to a missing root, keeps the current document. Only
        /// when no document exists yet, as at construction, does it create a default one with a
        /// utf-8 declaration and an empty Settings root. The text is always regenerated afterwards,
        /// so invalid input is replaced by the text of the document actually held.
        /// </summary>
        private void updateXmlDoc(string configuration)
        {
            try
            {
                // PreserveWhitespace keeps the whitespace nodes of the given text in the parsed
                // document.
                XDocument xmlDoc = XDocument.Parse(configuration, LoadOptions.PreserveWhitespace);
                if (xmlDoc.Root == null)
                {
                    // parsed document didn't contain a root element!
                    throw new Exception();
                }
                // Always a new instance, so the ConfigXmlDoc setter reparses the form properties
                // and institutions.
                ConfigXmlDoc = xmlDoc;
            }
            catch (Exception)
            {
                if (ConfigXmlDoc == null)
                {
                    // xml document is not valid, so let's create a new one
                    var xmlDoc = new XDocument();
                    xmlDoc.Declaration = new XDeclaration("1.0", "utf-8", "yes");
                    xmlDoc.Add(new XElement("Settings"));
                    ConfigXmlDoc = xmlDoc;
                }
            }
            updateConfigDocText();
        }

        /// <summary>
        /// Serializes the document, declaration included, as indented UTF-8 into memory and reads
        /// it back as the text shown in the XML tab.
        /// </summary>
        private void updateConfigDocText()
        {
            using (var s = new MemoryStream())
            {
                using (XmlTextWriter writer = new XmlTextWriter(s, System.Text.Encoding.UTF8))
                {
                    writer.Formatting = Formatting.Indented;
                    ConfigXmlDoc.Save(writer);
                    // Flush moves the writer's buffered output into the stream before it is read.
                    writer.Flush();
                    using (StreamReader reader = new StreamReader(s))
                    {
                        // Writing left the stream position at the end; without this seek ReadToEnd
                        // would return an empty string.
                        s.Seek(0, SeekOrigin.Begin);
                        ConfigXmlDocText = reader.ReadToEnd();
                    }
                }
            }
        }

        /// <summary>
        /// Each attribute is read in its own try, so a missing Application element or attribute (a
        /// null dereference) or a bad number nulls only that one field; for example,
        /// UpdateCheckInterval="-5" makes uint.Parse throw and gives null, while
        /// ControlInterfacePort is still read.
        /// </summary>
        private void parseXmlDoc()
        {
            SettingsXmlElement = ConfigXmlDoc.Root;

            ApplicationXmlElement = SettingsXmlElement.Element("Application");
            try
            {
                ServerInstanceID = ApplicationXmlElement.Attribute("ServerInstanceID").Value;
            }
            catch (Exception)
            {
                ServerInstanceID = null;
            }
            try
            {
                UpdateCheckInterval = uint.Parse(ApplicationXmlElement.Attribute("UpdateCheckInterval").Value);
            }
            catch (Exception)
            {
                UpdateCheckInterval = null;
            }
            try
            {
                ControlInterfacePort = ushort.Parse(ApplicationXmlElement.Attribute("ControlInterfacePort").Value);
            }
            catch (Exception)
            {
                ControlInterfacePort = null;
            }

            // Institutions are rebuilt from scratch, one InstitutionVM for each Institution child,
            // in document order; those VMs hold references to their elements, which writeXmlDoc
            // later uses to prune.
            InternalInstitutions.Clear();
            InstitutionsXmlElement = SettingsXmlElement.Element("Institutions");
            if (InstitutionsXmlElement != null)
            {
                foreach (XElement institutionsXmlElement in InstitutionsXmlElement.Elements("Institution"))
                {
                    AddInstitution(new InstitutionVM(this, institutionsXmlElement));
                }
            }
            // Selects the first institution, or null when there is none.
            SelectedInstitution = Institutions?.FirstOrDefault();
        }

        /// <summary>
        /// Pushes form state into the document before its text is shown or sent. Null properties
        /// remove their attributes, each InstitutionVM writes into its own element, and Institution
        /// elements that no view model references any more (deleted ones) are removed.
        /// </summary>
        private void writeXmlDoc()
        {
            updateApplicationElement("UpdateCheckInterval", UpdateCheckInterval == null ? null : UpdateCheckInterval.ToString());
            updateApplicationElement("ControlInterfacePort", ControlInterfacePort == null ? null : ControlInterfacePort.ToString());

            foreach (InstitutionVM institution in Institutions)
            {
                institution.writeXmlElement();
            }
            if (Institutions != null && InstitutionsXmlElement != null)
            {
                // remove detached institutions
                List<XElement> removable = new List<XElement>();
                // Removal is collected first and done afterwards, because removing elements while
                // Elements() is being enumerated would disturb the iteration.
                foreach (XElement existing in InstitutionsXmlElement.Elements("Institution"))
                {
                    if (Institutions.Count(i => ReferenceEquals(i.InstitutionXmlElement, existing)) == 0)
                    {
                        removable.Add(existing);
                    }
                }
                foreach (XElement remove in removable)
                {
                    remove.Remove();
                }
            }

            updateConfigDocText();
        }

        /// <summary>
        /// SetAttributeValue with null removes the attribute. The Application element is created
        /// only when there is a value to store, so clearing both fields on a document without one
        /// adds no empty element.
        /// </summary>
        private void updateApplicationElement(string attribute, string value)
        {
            if (value == null)
            {
                if (ApplicationXmlElement != null)
                {
                    ApplicationXmlElement.SetAttributeValue(attribute, null);
                }
            }
            else
            {
                if (ApplicationXmlElement == null)
                {
                    ApplicationXmlElement = new XElement("Application");
                    SettingsXmlElement.Add(ApplicationXmlElement);
                }
                ApplicationXmlElement.SetAttributeValue(attribute, value);
            }
        }

        #endregion

        #region Dashboard Refresh Task

        /// <summary>
        /// Polls every two seconds plus the time the calls take, and never exits. Each of the three
        /// steps checks ServerConnection on its own. A failure while reading the version or the
        /// total device count disconnects, while failures in the institution step only clear the
        /// list.
        /// </summary>
        private async Task DashboardValuesRefreshTask()
        {
            while (true)
            {
                await Task.Delay(2000);

                // Version
                if (ServerConnection == null)
                {
                    ServerVersionString = "?";
                }
                else
                {
                    ServerVersionString = "wait...";
                    try
                    {
                        var r = await ServerConnection.GetServerVersion();
                        // For example, major 3, minor 1, revision 7 and version string "x" give
                        // "3.1.7 (x)".
                        ServerVersionString = string.Format("{0}.{1}.{2} ({3})", r.MajorVersion, r.MinorVersion, r.Revision, r.VersionString);
                    }
                    catch (Exception)
                    {
                        ServerVersionString = "?";
                        Disconnect();
                    }
                }

                // Number of Devices
                if (ServerConnection == null)
                {
                    NumberOfOnlineDevicesString = "?";
                }
                else
                {
                    NumberOfOnlineDevicesString = "wait...";
                    try
                    {
                        // Passes -1 rather than an institution index; the institution loop below
                        // passes 0, 1 and so on.
                        var onlineDevices = await ServerConnection.GetOnlineDevices(-1);
                        NumberOfOnlineDevicesString = onlineDevices.Count.ToString();
                    }
                    catch (Exception)
                    {
                        NumberOfOnlineDevicesString = "?";
                        Disconnect();
                    }
                }

                // Configuration
                if (ServerConnection == null)
                {
                    AvailableInstitutions = null;
                    // The last step of the round, so continue only moves on to the next delay.
                    continue;
                }

                try
                {
                    List<AvailableInstitutionVM> availableInstitutions = new List<AvailableInstitutionVM>();
                    var institutionNames = await ServerConnection.GetAvailableInstitutions();
                    for (int institutionIndex = 0; institutionIndex < institutionNames.Count; institutionIndex++)
                    {
                        string numberOfOnlineDevices;
                        try
                        {
                            // A failed per-institution count shows "?" for that institution only
                            // and does not abort the round.
                            var onlineDevices = await ServerConnection.GetOnlineDevices(institutionIndex);
                            numberOfOnlineDevices = onlineDevices.Count.ToString();
                        }
                        catch
                        {
                            numberOfOnlineDevices = "?";
                        }

                        List<AvailableInstitutionItemVM> serverKeys = new List<AvailableInstitutionItemVM>();

                        IReadOnlyCollection<AvailableInterface> availableInterfaces;
                        try
                        {
                            availableInterfaces = await ServerConnection.GetAvailableInterfaces(institutionIndex);
                        }
                        catch
                        {
                            // A failed interface query yields an empty interface list plus a
                            // single error row for that institution, so the other institutions are
                            // still listed.
                            availableInterfaces = new List<AvailableInterface>().AsReadOnly();
                            serverKeys.Add(new AvailableInstitutionItemVM("imgError", "Error: Please check database connection string!"));
                        }
                        foreach (var availableInterface in availableInterfaces)
                        {
                            string imageName;
                            switch(availableInterface.Status)
                            {
                                case AvailableInterface.InterfaceStatus.Inactive:
                                    imageName = "imgBulletGrey";
                                    break;
                                case AvailableInterface.InterfaceStatus.Online:
                                    imageName = "imgBulletGreen";
                                    break;
                                case AvailableInterface.InterfaceStatus.Error:
                                    imageName = "imgBulletRed";
                                    break;
                                default:
                                    // An unknown status throws out of the loop to the outer catch,
                                    // which clears the whole list for this round.
                                    throw new NotSupportedException();
                            }
                            serverKeys.Add(new AvailableInstitutionItemVM(imageName, availableInterface.Name));
                        }
                        availableInstitutions.Add(new AvailableInstitutionVM(institutionNames[institutionIndex], institutionIndex, numberOfOnlineDevices, serverKeys));
                    }
                    // Assigned only after every institution is built, so a failure part-way
                    // through never publishes a partial list.
                    AvailableInstitutions = availableInstitutions;
                }
                catch
                {
                    AvailableInstitutions = null;
                    continue;
                }
            }
        }
        #endregion
    }
}
