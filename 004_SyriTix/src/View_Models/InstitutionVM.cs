/*
 * Wraps one Institution XML element for editing. The constructor reads the name, the description,
 * the Database attributes and the TinyMeshNet children into bindable properties and child
 * view-models. writeXmlElement pushes the edited values back into the same XElement tree. A
 * missing database value becomes null, and a null value removes that attribute when written back.
 * AddNewTinyMeshNet puts a new XML element into the tree at once, while entries removed from the
 * collection lose their XML only at the next writeXmlElement. The two test commands pass a
 * connection string to the parent MainWindowVM and report the outcome in a message box.
 */
namespace SyriTix.View_Models
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
    using System.Xml.Linq;
    using CCWirelessServerToolsBase.MVVM;
    using CCWirelessServerToolsBase.Utils;

    /// <summary>
    /// View-model of one Institution (Subnets container)
    /// </summary>
    internal class InstitutionVM : ViewModelBase
    {
        bool _IsBusy;
        string _Name, _Description;
        string _MobilityMonitoringDataConnection, _ServerStatisticsDataConnection;
        bool? _EnableTransactionStatistics;
        ReadOnlyObservableCollection<TinyMeshNetVM> _ReadOnlyTinyMeshNets;

        RelayCommand _TestMobilityMonitoringDataConnectionStringCommand, _TestServerStatisticsDataConnectionStringCommand;

        readonly ObservableCollection<TinyMeshNetVM> _TinyMeshNets = new ObservableCollection<TinyMeshNetVM>();

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="institutionXmlElement"></param>
        public InstitutionVM(MainWindowVM parent, XElement institutionXmlElement)
        {
            Parent = parent;

            InstitutionXmlElement = institutionXmlElement;

            // Attribute returns null when the attribute is absent, so .Value throws; the empty
            // catch then leaves Name at its default of null.
            try { Name = InstitutionXmlElement.Attribute("Name").Value; } catch { }
            try { Description = InstitutionXmlElement.Attribute("Description").Value; } catch { }

            // Element returns null when there is no Database child; the three reads below then
            // throw, and their catch blocks store null.
            DatabaseXmlElement = InstitutionXmlElement.Element("Database");

            try { MobilityMonitoringDataConnection = DatabaseXmlElement.Attribute("MobilityMonitoringDataConnection").Value; } catch (Exception) { MobilityMonitoringDataConnection = null; }

            try { ServerStatisticsDataConnection = DatabaseXmlElement.Attribute("ServerStatisticsDataConnection").Value; } catch (Exception) { ServerStatisticsDataConnection = null; }

            // bool.Parse ignores case and surrounding whitespace, so " true " gives true, while a
            // value such as "1" throws and is stored as null.
            try { EnableTransactionStatistics = bool.Parse(DatabaseXmlElement.Attribute("EnableTransactionStatistics").Value); } catch (Exception) { EnableTransactionStatistics = null; }

            SubnetsXmlElement = InstitutionXmlElement.Element("Subnets");

            // read subnets
            InternalTinyMeshNets.Clear();

            SubnetsXmlElement = InstitutionXmlElement.Element("Subnets");

            // With no Subnets element the list stays empty; otherwise each TinyMeshNet child gets
            // its own TinyMeshNetVM holding that element.
            if (SubnetsXmlElement != null)
                foreach (var xs in SubnetsXmlElement.Elements("TinyMeshNet"))
                    AddTinyMeshNet(new TinyMeshNetVM(this, xs));
        }

        public void writeXmlElement()
        {
            // SetAttributeValue with a null value removes the attribute, so a null Name or
            // Description deletes it from the XML.
            InstitutionXmlElement.SetAttributeValue("Name", Name);
            InstitutionXmlElement.SetAttributeValue("Description", Description);

            updateDatabaseElement("MobilityMonitoringDataConnection", MobilityMonitoringDataConnection);
            updateDatabaseElement("ServerStatisticsDataConnection",   ServerStatisticsDataConnection);
            // A set flag is written as "True" or "False" from bool.ToString; a null flag removes
            // the attribute.
            updateDatabaseElement("EnableTransactionStatistics",      EnableTransactionStatistics.HasValue ? EnableTransactionStatistics.ToString() : null);

            // Each child view-model writes its own element before unmatched elements are pruned
            // below.
            foreach (var tmn in TinyMeshNets) tmn.writeXmlElement();

            if (SubnetsXmlElement != null)
            {
                var deleted = new List<XElement>();
                // Unmatched elements are gathered first and removed afterwards, because removing
                // nodes inside the loop would disturb the lazy Elements enumeration.
                foreach (var tinyMeshNetElement in SubnetsXmlElement.Elements("TinyMeshNet"))
                    if (TinyMeshNets.Count(tmn => tmn.TinyMeshNetXmlElement == tinyMeshNetElement) == 0)
                        deleted.Add(tinyMeshNetElement);
                foreach (var i in deleted) i.Remove();
            }
        }

        public void AddNewTinyMeshNet()
        {
            // The Subnets container is created on demand, so an institution read without one can
            // still gain subnets.
            if (SubnetsXmlElement == null)
            {
                SubnetsXmlElement = new XElement("Subnets");
                InstitutionXmlElement.Add(SubnetsXmlElement);
            }

            var TinyMeshNetXmlElement = new XElement("TinyMeshNet");
            // The element is placed in the tree before its view-model is built, so the pruning in
            // writeXmlElement finds a match for it and keeps it.
            SubnetsXmlElement.Add(TinyMeshNetXmlElement);

            AddTinyMeshNet(new TinyMeshNetVM(this, TinyMeshNetXmlElement));
        }

        #region Presentation members

        public bool IsBusy
        {
            get { return _IsBusy; }
            set { if (_IsBusy != value) { _IsBusy = value; NotifyPropertyChanged("IsBusy"); } }
        }

        /// <summary>
        /// Name of the institution
        /// </summary>
        public string Name
        {
            get { return _Name; }
            set { if (_Name != value) { _Name = value; NotifyPropertyChanged("Name"); } }
        }

        /// <summary>
        /// Description of the institution
        /// </summary>
        public string Description
        {
            get { return _Description; }
            set { if (_Description != value) { _Description = value; NotifyPropertyChanged("Description"); } }
        }

        /// <summary>
        /// MobilityMonitoring data connection string
        /// </summary>
        public string MobilityMonitoringDataConnection
        {
            get { return _MobilityMonitoringDataConnection; }
            set { if (_MobilityMonitoringDataConnection != value) { _MobilityMonitoringDataConnection = value; NotifyPropertyChanged("MobilityMonitoringDataConnection"); } }
        }

        /// <summary>
        /// ServerStatistics data connection string
        /// </summary>
        public string ServerStatisticsDataConnection
        {
            get { return _ServerStatisticsDataConnection; }
            set { if (_ServerStatisticsDataConnection != value) { _ServerStatisticsDataConnection = value; NotifyPropertyChanged("ServerStatisticsDataConnection"); } }
        }

        /// <summary>
        /// Flag to enable/disable transaction statistics
        /// </summary>
        public bool? EnableTransactionStatistics
        {
            get { return _EnableTransactionStatistics; }
            set { if (_EnableTransactionStatistics != value) { _EnableTransactionStatistics = value; NotifyPropertyChanged("EnableTransactionStatistics"); } }
        }

        #endregion

        #region Private data members

        public MainWindowVM Parent { get; }

        /// <summary>
        /// Institution XML element
        /// </summary>
        public XElement InstitutionXmlElement { get; }

        /// <summary>
        /// Subnets container XML element
        /// </summary>
        public XElement SubnetsXmlElement { get; set; }

        /// <summary>
        /// Database XML element
        /// </summary>
        public XElement DatabaseXmlElement { get; set; }

        /// <summary>
        /// A list of tiny mesh nets in this subnets container
        /// </summary>
        public ReadOnlyObservableCollection<TinyMeshNetVM> TinyMeshNets
        {
            get
            {
                if (_ReadOnlyTinyMeshNets == null)
                    _ReadOnlyTinyMeshNets = new ReadOnlyObservableCollection<TinyMeshNetVM>(InternalTinyMeshNets);
                return _ReadOnlyTinyMeshNets;
            }
        }

        ObservableCollection<TinyMeshNetVM> InternalTinyMeshNets { get { return _TinyMeshNets; } }

        #endregion

        #region Public member methods

        /// <summary>
        /// Add a tiny mesh net
        /// </summary>
        /// <param name="subnet"></param>
        public void AddTinyMeshNet(TinyMeshNetVM subnet)
        {
            // Only the collection changes here; the XML changes through AddNewTinyMeshNet or
            // writeXmlElement.
            InternalTinyMeshNets.Add(subnet);
        }

        /// <summary>
        /// Remove a tiny mesh net
        /// </summary>
        /// <param name="subnet"></param>
        public void RemoveTinyMeshNet(TinyMeshNetVM subnet)
        {
            // The view-model's XML element stays in the tree until the next writeXmlElement, which
            // removes it because no view-model refers to it any more.
            InternalTinyMeshNets.Remove(subnet);
        }

        #endregion

        #region Commands

        /// <summary>
        /// Command to test the MobilityMonitoring data connection string
        /// </summary>
        public ICommand TestMobilityMonitoringDataConnectionStringCommand
        {
            get
            {
                if (_TestMobilityMonitoringDataConnectionStringCommand == null)
                    _TestMobilityMonitoringDataConnectionStringCommand = new RelayCommand(p => { TestConnectionString(MobilityMonitoringDataConnection); });
                return _TestMobilityMonitoringDataConnectionStringCommand;
            }
        }

        /// <summary>
        /// Command to test the ServerStatistics data connection string
        /// </summary>
        public ICommand TestServerStatisticsDataConnectionStringCommand
        {
            get
            {
                if (_TestServerStatisticsDataConnectionStringCommand == null)
                    _TestServerStatisticsDataConnectionStringCommand = new RelayCommand(p => { TestConnectionString(ServerStatisticsDataConnection); });
                return _TestServerStatisticsDataConnectionStringCommand;
            }
        }

        #endregion

        /// <summary>
        /// async void: callers cannot await this method. Exceptions thrown after the first await
        /// are caught below, and a call made while a test is already running returns at once.
        /// </summary>
        async void TestConnectionString(string connectionString)
        {
            // IsBusy is shared with any other use of the property, so while it is true the test
            // dialog is not shown.
            if (IsBusy) return;

            try
            {
                IsBusy = true;

                // The parent's result is read as an error text: null means success, and any other
                // value is shown as the failure reason.
                var result = await Parent.TestDBConnectionString(connectionString);

                if (result == null)
                    MessageBox.Show("Test successful!", "Test Connection String", MessageBoxButton.OK, MessageBoxImage.Information);
                else
                    MessageBox.Show("Connection to database failed with the following error:"+Environment.NewLine+result, "Test Connection String", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
            catch (Exception ex)
            {
                MessageBox.Show("TestDBConnectionString failed with the following error:" + Environment.NewLine + ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
            finally
            {
                // Runs after the success dialog, the failure dialog or a caught exception, so the
                // guard above is released in every case.
                IsBusy = false;
            }
        }

        /// <summary>
        /// Examples: ("X", null) with no Database element changes nothing; ("X", "v") with no
        /// Database element first creates and appends one, then sets X="v". An emptied Database
        /// element stays in the tree.
        /// </summary>
        void updateDatabaseElement(string attribute, string value)
        {
            if (value == null)
            {
                if (DatabaseXmlElement != null)
                    DatabaseXmlElement.SetAttributeValue(attribute, null);
                return;
            }
            else
            {
                if (DatabaseXmlElement == null)
                {
                    DatabaseXmlElement = new XElement("Database");
                    InstitutionXmlElement.Add(DatabaseXmlElement);
                }

                DatabaseXmlElement.SetAttributeValue(attribute, value);
            }
        }
    }
}
