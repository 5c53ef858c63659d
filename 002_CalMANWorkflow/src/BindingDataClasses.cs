/*
 * Turns company, workstation and customer data into bindable report sources, and manages a
 * workflow report source that holds a list of report contexts. Identity_ReportSource,
 * Workstation_ReportSource and ReportCustomerInfo copy values from XML or interface objects into
 * properties that raise PropertyChanged only when a value differs, and answer report field lookups
 * through PropertyNames and GetPropertyValue. XML_CalibratorInfo and XML_CompanyInfo are plain
 * XmlSerializer shapes, and one Identity_ReportSource constructor converts the company one.
 * ReportSource restores its title, options and data source from an XML_ReportSource, builds report
 * contexts, copies option edits from the first context onto the others, and writes its state back
 * in GetSaveData. Disposing it unsubscribes that handler and disposes the contexts.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Xml;
using System.Xml.Serialization;
using Cal.CalDB;
using Cal.CalIO;
using CalMAN_Workflow;

namespace CalMAN_Workflow
{
    /// <summary>
    /// Report-facing identity whose values are copied in once by a constructor; afterwards only the
    /// public setters change them, and each real change raises PropertyChanged.
    /// </summary>
    public class Identity_ReportSource : IIdentity, ICalDataSourceProvider, INotifyPropertyChanged
    {
        /// <summary>
        /// Maps the company XML onto the identity: AddressLine3 becomes the address City, and the
        /// two company phones become Phone1 and Phone2. Logo stays null when the XML has no
        /// CompanyLogo element.
        /// </summary>
        public Identity_ReportSource(XML_CompanyInfo oldSource)
        {
            this.Name = oldSource.CompanyName;
            this.URL = oldSource.WebAddress;
            this.Email = oldSource.EmailAddress;
            this.Notes = oldSource.CompanyNote;
            WorkflowImage workflowImage = null;
            if (oldSource.CompanyLogo != null)
            {
                // The logo goes through WorkflowImage and then ImageByteConverter to become an
                // Image; only CurrentImageData from the wrapper is kept.
                workflowImage = new WorkflowImage(oldSource.CompanyLogo);
                this.Logo = ImageByteConverter.GetImageEX(workflowImage.CurrentImageData); 
            }
            this.Address = new Address_ReportSource
            {
                AddressLine1 = oldSource.AddressLine1,
                AddressLine2 = oldSource.AddressLine2,
                City = oldSource.AddressLine3,
                Phone1 = oldSource.CompanyPhone,
                Phone2 = oldSource.CompanyAltPhone,
            };
        }

        public Identity_ReportSource(Identity_XML source)
        {
            this.Name = source.Name;
            // The XML address is wrapped in a new Address_ReportSource, so this object gets its
            // own IAddress instance.
            this.Address = new Address_ReportSource(source.Address);
            this.URL = source.URL;
            this.Email = source.Email;
            this.Notes = source.Notes;
            this.Logo = source.Logo;
        }

        public Identity_ReportSource(IIdentity source)
        {
            this.Name = source.Name;
            // The source address is first turned into a temporary address and then wrapped; the
            // Logo, in contrast, is assigned as the same Image reference.
            this.Address = new Address_ReportSource(source.Address.ToTemporaryAddress());
            this.URL = source.URL;
            this.Email = source.Email;
            this.Notes = source.Notes;
            this.Logo = source.Logo;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(String propertyName)
        {
            // The handler is copied to a local first, so an unsubscribe between the null check and
            // the call cannot leave a null delegate to invoke.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }

        private string _Name;
        private IAddress _Address;
        private string _URL;
        private string _Email;
        private string _Notes;
        private Image _Logo;

        /// <summary>
        /// Strings compare by value here, so assigning an equal string raises no PropertyChanged.
        /// </summary>
        public string Name
        {
            get { return _Name; }
            set
            {
                if (value != _Name)
                {
                    _Name = value;
                    OnPropertyChanged("Name");
                }
            }
        }

        /// <summary>
        /// Only the constructors set this. IAddress is compared by reference, so a new but equal
        /// address still counts as a change.
        /// </summary>
        public IAddress Address
        {
            get { return _Address; }
            private set
            {
                if (value != _Address)
                {
                    _Address = value;
                    OnPropertyChanged("Address");
                }
            }
        }

        public string URL
        {
            get { return _URL; }
            set
            {
                if (value != _URL)
                {
                    _URL = value;
                    OnPropertyChanged("URL");
                }
            }
        }

        public string Email
        {
            get { return _Email; }
            set
            {
                if (value != _Email)
                {
                    _Email = value;
                    OnPropertyChanged("Email");
                }
            }
        }

        public string Notes
        {
            get { return _Notes; }
            set
            {
                if (value != _Notes)
                {
                    _Notes = value;
                    OnPropertyChanged("Notes");
                }
            }
        }

        /// <summary>
        /// Image is compared by reference: assigning a different Image with the same pixels still
        /// raises PropertyChanged.
        /// </summary>
        public Image Logo
        {
            get { return _Logo; }
            set
            {
                if (value != _Logo)
                {
                    _Logo = value;
                    OnPropertyChanged("Logo");
                }
            }
        }

        /// <summary>
        /// Does no work and always returns false.
        /// </summary>
        public bool SaveChanges()
        {
            return false;
        }

        /// <summary>
        /// Does no work and always returns false.
        /// </summary>
        public bool CancelChanges()
        {
            return false;
        }

        /// <summary>
        /// Returns the shared name array from CalDB_PropertyNames, which lists the fields a report
        /// may ask GetPropertyValue for.
        /// </summary>
        public string[] PropertyNames
        {
            get { return CalDB_PropertyNames.IdentityNames; }
        }

        /// <summary>
        /// Lookup is done by the reflection helper against this object's properties, so the result
        /// depends on the public property names above.
        /// </summary>
        public IFieldValue GetPropertyValue(string propertyName)
        {
            return FieldValueReflectorProperty.GetPropertyValue(this, propertyName);
        }
    }

    /// <summary>
    /// Report-facing workstation holding a name and description. Display management is not
    /// supported, so Displays stays null unless set elsewhere in this class.
    /// </summary>
    public class Workstation_ReportSource : IWorkstation, ICalDataSourceProvider, INotifyPropertyChanged
    {
        /// <summary>
        /// Copies only Name and Description; AuxData, Displays, CalibrationTarget and
        /// SelectedDisplay stay at their defaults.
        /// </summary>
        public Workstation_ReportSource(Workstation_XML source)
        {
            this.Name = source.Name;
            this.Description = source.Description;
        }

        public Workstation_ReportSource(IWorkstation source)
        {
            this.Name = source.Name;
            this.Description = source.Description;
            // Takes the same AuxData reference as the source rather than building a new one.
            this.AuxData = source.AuxData;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(String propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }

        private string _Name;
        private string _Description;
        private ReadOnlyCollection<IDisplays> _Displays;
        private string _CalibrationTarget;
        private IDisplays _SelectedDisplay;

        public string Name
        {
            get { return _Name; }
            set
            {
                if (value != _Name)
                {
                    _Name = value;
                    OnPropertyChanged("Name");
                }
            }
        }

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

        /// <summary>
        /// Read-only to callers. Its private setter is never called in this class, so the value
        /// stays null.
        /// </summary>
        public ReadOnlyCollection<IDisplays> Displays
        {
            get { return _Displays; }
            private set
            {
                if (value != _Displays)
                {
                    _Displays = value;
                    OnPropertyChanged("Displays");
                }
            }
        }

        public string CalibrationTarget
        {
            get { return _CalibrationTarget; }
            set
            {
                if (value != _CalibrationTarget)
                {
                    _CalibrationTarget = value;
                    OnPropertyChanged("CalibrationTarget");
                }
            }
        }

        public IDisplays SelectedDisplay
        {
            get { return _SelectedDisplay; }
            set
            {
                if (value != _SelectedDisplay)
                {
                    _SelectedDisplay = value;
                    OnPropertyChanged("SelectedDisplay");
                }
            }
        }

        /// <summary>
        /// Always throws NotSupportedException; callers must not use this type to change displays.
        /// </summary>
        public bool RemoveDisplay(IDisplays oldDisplay)
        {
            throw new NotSupportedException();
        }

        public bool SaveChanges()
        {
            return false;
        }

        public string[] PropertyNames
        {
            get { return CalDB_PropertyNames.WorkstationNames; }
        }

        public IFieldValue GetPropertyValue(string propertyName)
        {
            return FieldValueReflectorProperty.GetPropertyValue(this, propertyName);
        }

        /// <summary>
        /// Always throws NotSupportedException, whatever the arguments.
        /// </summary>
        public IDisplays AddDisplay(string manufacturer, string model, string serial, string notes, int col, int row)
        {
            throw new NotSupportedException();
        }

        public WorkstationAuxData AuxData { get; private set; }

        /// <summary>
        /// Always false for this type.
        /// </summary>
        public bool IsDefault()
        {
            return false;
        }

        /// <summary>
        /// Always false for this type.
        /// </summary>
        public bool IsRemovable()
        {
            return false;
        }
    }

    /// <summary>
    /// XmlSerializer shape for calibrator details: each public field is written as a child element
    /// named after the field under a Calibrator root.
    /// </summary>
    [XmlRoot("Calibrator")]
    public class XML_CalibratorInfo
    {
        #region Properties

        [XmlElement]
        public String FirstName;
        [XmlElement]
        public String LastName;
        [XmlElement]
        public String CellPhone;
        [XmlElement]
        public String AltPhone;
        [XmlElement]
        public String PersonalEmail;
        [XmlElement]
        public String CalibratorNote;

        #endregion
    }

    /// <summary>
    /// XmlSerializer shape for company details under a Company root. Identity_ReportSource reads
    /// it, using AddressLine3 as the city.
    /// </summary>
    [XmlRoot("Company")]
    public class XML_CompanyInfo
    {
        #region Properties

        [XmlElement]
        public String CompanyName;

        //Company Address Info
        [XmlElement]
        public String AddressLine1;
        [XmlElement]
        public String AddressLine2;
        [XmlElement]
        public String AddressLine3;
        [XmlElement]
        public String WebAddress;
        [XmlElement]
        public String EmailAddress;

        [XmlElement]
        public String CompanyPhone;
        [XmlElement]
        public String CompanyAltPhone;

        [XmlElement]
        public String CompanyNote;

        /// <summary>
        /// Nested image element; it may be missing, which leaves the field null.
        /// </summary>
        [XmlElement]
        public XML_WorkflowImage CompanyLogo;

        #endregion

    }

    /// <summary>
    /// Customer and calibration details for reports. Each value is serialized as an XML attribute
    /// and raises PropertyChanged on change, and two extra report fields are computed from the
    /// stored ones.
    /// </summary>
    public class ReportCustomerInfo : ICalDataSourceProvider, INotifyPropertyChanged
    {
        #region Properties

        [XmlIgnore]
        private string _LastName = "";
        [XmlAttribute]
        public string LastName 
        {
            get { return _LastName; }
            set 
            { 
                if (_LastName != value)
                {
                    _LastName = value;
                    OnPropertyChanged("LastName");
                }
            }
        }

        [XmlIgnore]
        private string _FirstName = "";
        [XmlAttribute]
        public string FirstName
        {
            get { return _FirstName; }
            set
            {
                if (_FirstName != value)
                {
                    _FirstName = value;
                    OnPropertyChanged("FirstName");
                }
            }
        }

        [XmlIgnore]
        private string _PhoneNumber1 = "";
        [XmlAttribute]
        public string PhoneNumber1
        {
            get { return _PhoneNumber1; }
            set
            {
                if (_PhoneNumber1 != value)
                {
                    _PhoneNumber1 = value;
                    OnPropertyChanged("PhoneNumber1");
                }
            }
        }

        [XmlIgnore]
        private string _PhoneNumber2 = "";
        [XmlAttribute]
        public string PhoneNumber2
        {
            get { return _PhoneNumber2; }
            set
            {
                if (_PhoneNumber2 != value)
                {
                    _PhoneNumber2 = value;
                    OnPropertyChanged("PhoneNumber2");
                }
            }
        }

        [XmlIgnore]
        private string _EmailAddress = "";
        [XmlAttribute]
        public string EmailAddress
        {
            get { return _EmailAddress; }
            set
            {
                if (_EmailAddress != value)
                {
                    _EmailAddress = value;
                    OnPropertyChanged("EmailAddress");
                }
            }
        }

        [XmlIgnore]
        private string _StreetAddress = "";
        [XmlAttribute]
        public string StreetAddress
        {
            get { return _StreetAddress; }
            set
            {
                if (_StreetAddress != value)
                {
                    _StreetAddress = value;
                    OnPropertyChanged("StreetAddress");
                }
            }
        }

        [XmlIgnore]
        private string _City = "";
        [XmlAttribute]
        public string City
        {
            get { return _City; }
            set
            {
                if (_City != value)
                {
                    _City = value;
                    OnPropertyChanged("City");
                }
            }
        }

        [XmlIgnore]
        private string _State = "";
        [XmlAttribute]
        public string State
        {
            get { return _State; }
            set
            {
                if (_State != value)
                {
                    _State = value;
                    OnPropertyChanged("State");
                }
            }
        }

        [XmlIgnore]
        private string _Zip = "";
        [XmlAttribute]
        public string Zip
        {
            get { return _Zip; }
            set
            {
                if (_Zip != value)
                {
                    _Zip = value;
                    OnPropertyChanged("Zip");
                }
            }
        }

        [XmlIgnore]
        private string _Notes = "";
        [XmlAttribute]
        public string Notes
        {
            get { return _Notes; }
            set
            {
                if (_Notes != value)
                {
                    _Notes = value;
                    OnPropertyChanged("Notes");
                }
            }
        }

        [XmlIgnore]
        private string _CalibrationDescription = "";
        [XmlAttribute]
        public string CalibrationDescription
        {
            get { return _CalibrationDescription; }
            set
            {
                if (_CalibrationDescription != value)
                {
                    _CalibrationDescription = value;
                    OnPropertyChanged("CalibrationDescription");
                }
            }
        }

        #endregion

        #region ICalDataSourceProvider interface

        #region PropertyNames

        /// <summary>
        /// Thirteen report field names. FullName and CityStateZip have no backing field;
        /// GetPropertyValue builds them from other values.
        /// </summary>
        static readonly string[] StaticPropertyNames = { "FullName", "LastName", "FirstName", "PhoneNumber1", "PhoneNumber2", "EmailAddress", "StreetAddress", "City", "State", "Zip", "CityStateZip", "Notes", "CalibrationDescription" };
        /// <summary>
        /// Excluded from XML so the fixed name list is not written as data.
        /// </summary>
        [XmlIgnore]
        public string[] PropertyNames
        {
            get
            {
                return StaticPropertyNames;
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// Copies one customer row and, when given, the calibration row's Description. Each named
        /// column must exist in its row, since the DataRow indexer throws for an unknown column,
        /// and a DBNull cell converts to an empty string.
        /// </summary>
        public void ImportCurrentCustomer(System.Data.DataRow currentCustomer, System.Data.DataRow currentCalibration)
        {
            // With no customer row nothing changes, including CalibrationDescription.
            if (currentCustomer == null) return;
            LastName = Convert.ToString(currentCustomer["LastName"]);
            FirstName = Convert.ToString(currentCustomer["FirstName"]);
            PhoneNumber1 = Convert.ToString(currentCustomer["PhoneNumber1"]);
            PhoneNumber2 = Convert.ToString(currentCustomer["PhoneNumber2"]);
            EmailAddress = Convert.ToString(currentCustomer["EmailAddress"]);
            StreetAddress = Convert.ToString(currentCustomer["StreetAddress"]);
            City = Convert.ToString(currentCustomer["City"]);
            State = Convert.ToString(currentCustomer["State"]);
            Zip = Convert.ToString(currentCustomer["Zip"]);
            Notes = Convert.ToString(currentCustomer["Notes"]);
            // A null calibration row leaves the previous CalibrationDescription in place rather
            // than clearing it.
            if (currentCalibration != null)
            {
                CalibrationDescription = Convert.ToString(currentCalibration["Description"]);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(String propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Maps a report field name to its value. Matching is case-sensitive, and an unknown name
        /// yields an empty string value rather than null.
        /// </summary>
        public IFieldValue GetPropertyValue(string propertyName)
        {
            switch (propertyName)
            {
                case "FullName":
                    // Joins with one space even when a part is empty: first "" and last "Smith"
                    // give " Smith".
                    return new StringFieldValue(FirstName + " " + LastName);
                case "LastName":
                    return new StringFieldValue(LastName);
                case "FirstName":
                    return new StringFieldValue(FirstName);
                case "PhoneNumber1":
                    return new StringFieldValue(PhoneNumber1);
                case "PhoneNumber2":
                    return new StringFieldValue(PhoneNumber2);
                case "EmailAddress":
                    return new StringFieldValue(EmailAddress);
                case "StreetAddress":
                    return new StringFieldValue(StreetAddress);
                case "City":
                    return new StringFieldValue(City);
                case "State":
                    return new StringFieldValue(State);
                case "Zip":
                    return new StringFieldValue(Zip);
                case "CityStateZip":
                    return new StringFieldValue(CityStateZipFormat(City, State, Zip));
                case "Notes":
                    return new StringFieldValue(Notes);
                case "CalibrationDescription":
                    return new StringFieldValue(CalibrationDescription);
                default:
                    return new StringFieldValue("");
            }
        }

        /// <summary>
        /// Builds a city/state/zip line, skipping empty parts. All three arguments must be non-null
        /// because each is trimmed. Examples: ("Town","ST","12345") gives "Town, ST 12345";
        /// ("","ST","12345") gives "ST 12345"; ("Town","","12345") gives "Town, 12345"; three empty
        /// values give "".
        /// </summary>
        public static string CityStateZipFormat(string city, string state, string zip)
        {
            city = city.Trim();
            state = state.Trim();
            zip = zip.Trim();
            bool hasCity = !string.IsNullOrEmpty(city);
            bool hasState = !string.IsNullOrEmpty(state);
            bool hasZip = !string.IsNullOrEmpty(zip);
            string csz = "";
            // Without a city no leading comma is added; a lone state or a lone zip is returned as
            // is.
            if (!hasCity)
            {
                if (hasState && hasZip)
                {
                    csz = state + " " + zip;
                }
                else
                {
                    // hasState and hasZip are not both true in this branch, so at most one of
                    // these two assignments runs.
                    if (hasZip) csz = zip;
                    if (hasState) csz = state;
                }
            }
            else
            {
                // With a city, any remaining part follows ", "; state and zip together are
                // separated by a single space.
                csz = city;
                if (hasState && hasZip)
                {
                    csz += ", " + state + " " + zip;
                }
                else
                {
                    if (hasZip) csz = csz + ", " + zip;
                    if (hasState) csz = csz + ", " + state;
                }
            }
            return csz;
        }
    }

    /// <summary>
    /// Event data that carries which report request was raised; the value is fixed when the object
    /// is built.
    /// </summary>
    public class ReportRequestEventArgs : EventArgs
    {
        public readonly ReportRequestType Request;

        public ReportRequestEventArgs(ReportRequestType request)
        {
            this.Request = request;
        }
    }

    /// <summary>
    /// A workflow report source: a title, a data source and options restored from saved XML, plus a
    /// list of report contexts whose first entry is the main ReportData.
    /// </summary>
    public class ReportSource : IDisposable, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public TitleProperty TitleProp { get; private set; }
        public DataSourceProperty DataSourceProp { get; private set; }
        public Workflow ParentWorkflow { get; private set; }
        /// <summary>
        /// Always returns null.
        /// </summary>
        public DataHistoryReportPageBase ParentHistory { get { return null; } }
        public ColorspaceOptionsProperty OptionsProp { get; private set; }
        public bool Removable { get; private set; }

        /// <summary>
        /// Backing list for SelectedReportData. Index 0 is the main report context, and option
        /// changes on it are copied to every later entry.
        /// </summary>
        private ObservableCollection<IContextInfo> ReadWriteSelectedReportData = new ObservableCollection<IContextInfo>();
        /// <summary>
        /// Starts true, so the constructor always imports source options in the UserMemory branch.
        /// </summary>
        private bool _ImportSourceOptions = true;

        protected bool disposedValue = false;

        private AppContext mainAppContext;
        private IOptionParent reportSourceOptions;
        /// <summary>
        /// Public IOptions properties, read once per type, used to copy a changed option by its
        /// name.
        /// </summary>
        private static PropertyInfo[] optionProps = typeof(IOptions).GetProperties();
        /// <summary>
        /// Restores the source in order. The title comes first because it names the child option
        /// sets, and ParentWorkflow must be set before its ColorspaceOptions are used. Then the
        /// data source is restored and one report context is created, built either from the current
        /// data source options or from the saved report data, depending on restoreType.
        /// </summary>
        public ReportSource(Workflow parentWorkflow, AppContext mainAppContext, XML_ReportSource restoreData, WorkflowSaveRestoreTypes restoreType, bool removable)
        {
            // Null restore data is rejected with a plain Exception before any state is set.
            if(restoreData == null) throw new Exception("restore data cannot be null");
            this.TitleProp = new TitleProperty();
            TitleProp.RestoreData(restoreData.Properties);
            this.Removable = removable;
            // The read-only wrapper is a view over the read-write list, so later additions and
            // removals show through it.
            SelectedReportData = new ReadOnlyObservableCollection<IContextInfo>(ReadWriteSelectedReportData);
            this.mainAppContext = mainAppContext;
            ParentWorkflow = parentWorkflow;
            reportSourceOptions = ParentWorkflow.ColorspaceOptions.GetChildOptions(
                TitleProp.Title, 
                WorkflowColorspaceProperties.ReportSourceColorspaceOptions,
                WorkflowColorspaceProperties.IsolateLevelsOptions);
            // Saved context options are applied only when both the report data and its options are
            // present; otherwise the child options keep their defaults.
            if (restoreData.ReportData != null && restoreData.ReportData.ContextOptions != null)
            {
                ((IOptions)reportSourceOptions).RestoreSerializedData(restoreData.ReportData.ContextOptions);
            }
            OptionsProp = new ColorspaceOptionsProperty(false, reportSourceOptions, mainAppContext);
            // A second child option set, named "<Title> Report Options", backs the report context
            // created below.
            IOptionParent reportOptions = reportSourceOptions.GetChildOptions(
                TitleProp.Title + " Report Options",
                WorkflowColorspaceProperties.ReportSourceColorspaceOptions,
                WorkflowColorspaceProperties.IsolateLevelsOptions);


            DataSourceProp = new DataSourceProperty(parentWorkflow, null);
            DataSourceProp.MultiModeEnabled = true;
            DataSourceProp.RestoreData(restoreData.Properties);
            // In UserMemory mode no report data is restored: a fresh context gets the data
            // source's current options copied into it.
            if (restoreType == WorkflowSaveRestoreTypes.UserMemory)
            {
                ReportContext reportData = mainAppContext.TheContextManager.GetNewReportContext((IOptions)reportOptions);
                if(ImportSourceOptions) {
                    reportData.Options.RestoreSerializedData(this.DataSourceProp.CurrentContext.Options.GetSerializedData());
                }
                ReadWriteSelectedReportData.Add(reportData);
            }
            else
            {
                // In other modes the saved report data seeds the first context directly.
                this.ReadWriteSelectedReportData.Add(mainAppContext.TheContextManager.GetNewReportContext((IOptions)reportOptions, restoreData.ReportData));
            }
            ((INotifyPropertyChanged)ReportData.Options).PropertyChanged += OptionsVM_PropertyChanged;
        }

        /// <summary>
        /// Finds the IOptions property with the changed name, reads its value from ReportData, and
        /// writes it to entries 1 onward. Names that are not IOptions properties are ignored. With
        /// three contexts, a change on index 0 is copied to indexes 1 and 2.
        /// </summary>
        private void OptionsVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            PropertyInfo prop = optionProps.FirstOrDefault(propArg => propArg.Name == e.PropertyName);
            if (prop != null)
            {
                var val = prop.GetValue(ReportData.Options, null);
                for (int i = 1; i < ReadWriteSelectedReportData.Count; i++)
                {
                    prop.SetValue(ReadWriteSelectedReportData[i].Options, val, null);
                }
            }
        }

        /// <summary>
        /// Writes the title and data source properties, then the report data. This mirrors the
        /// constructor: UserMemory saves only the source option set, which the constructor restores
        /// into that set, and other modes save the full serialized first context.
        /// </summary>
        public XML_ReportSource GetSaveData(WorkflowSaveRestoreTypes saveType)
        {
            XML_ReportSource retVal = new XML_ReportSource();
            this.TitleProp.SaveData(retVal.Properties);
            this.DataSourceProp.SaveData(retVal.Properties);
            if (saveType == WorkflowSaveRestoreTypes.UserMemory)
            {
                retVal.ReportData = new XML_ContextData();
                retVal.ReportData.ContextOptions = ((IOptions)reportSourceOptions).GetSerializedData();
            }
            else
            {
                retVal.ReportData = ReportData.GetSerializedData();
            }
            return retVal;
        }

        #region Report Context handling
        /// <summary>
        /// Null when the list is empty or when its first entry is not a ReportContext.
        /// </summary>
        public ReportContext ReportData
        {
            get
            {
                if (ReadWriteSelectedReportData.Count == 0) return null;
                return ReadWriteSelectedReportData[0] as ReportContext;
            }
        }
        public ReadOnlyObservableCollection<IContextInfo> SelectedReportData
        {
            get;
            private set;
        }

        /// <summary>
        /// Controls whether ImportData also restores options from each source context; raises
        /// PropertyChanged only on change.
        /// </summary>
        public bool ImportSourceOptions
        {
            get
            {
                return _ImportSourceOptions;
            }
            set
            {
                if (value != _ImportSourceOptions)
                {
                    _ImportSourceOptions = value;
                    OnPropertyChanged("ImportSourceOptions");
                }
            }
        }
        
        /// <summary>
        /// Brings the report contexts in line with the data source's selected contexts by index.
        /// With three selected and one existing, index 0 is restored in place and indexes 1 and 2
        /// are created; if the selection then drops to one, indexes 1 and 2 are removed from the
        /// end. Existing entries are reused, so index 0 stays the instance subscribed in the
        /// constructor while at least one context is selected.
        /// </summary>
        public void ImportData()
        {
            for (int index = 0; index < this.DataSourceProp.SelectedContexts.Count; index++)
            {
                IContextInfo paramData = this.DataSourceProp.SelectedContexts[index];
                XML_ContextData contextData = paramData.GetSerializedData();
                if (ReadWriteSelectedReportData.Count <= index)
                {
                    // New contexts get their own child option set named "Report Context " plus the
                    // source context name.
                    IOptionParent options = this.reportSourceOptions.GetChildOptions(
                        "Report Context " + contextData.Name,
                        WorkflowColorspaceProperties.ReportSourceColorspaceOptions,
                        WorkflowColorspaceProperties.IsolateLevelsOptions);
                    ReportContext reportData = mainAppContext.TheContextManager.GetNewReportContext((IOptions)options);
                    reportData.RestoreSerializedData(contextData, ImportSourceOptions);
                    ReadWriteSelectedReportData.Add(reportData);
                }
                else
                {
                    ReadWriteSelectedReportData[index].RestoreSerializedData(contextData, ImportSourceOptions);
                }
            }
            // Trims surplus entries from the end, so the list length ends equal to the selection
            // count; an empty selection empties the list.
            while (ReadWriteSelectedReportData.Count > this.DataSourceProp.SelectedContexts.Count)
            {
                ReadWriteSelectedReportData.RemoveAt(ReadWriteSelectedReportData.Count - 1);
            }
        }

        #region INotifyPropertyChanged implementation
        protected void OnPropertyChanged(String propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        /// <summary>
        /// Runs the managed cleanup and tells the GC not to call the finalizer.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Managed cleanup runs only on the first call and only when disposing: it disposes the
        /// data source, unsubscribes from the first context's options, and disposes every context.
        /// The references below are cleared on every call.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposedValue)
            {
                if (disposing)
                {
                    this.DataSourceProp.Dispose();
                    if (ReportData != null)
                        ((INotifyPropertyChanged)ReportData.Options).PropertyChanged -= OptionsVM_PropertyChanged;
                    foreach (var brdOptions in ReadWriteSelectedReportData)
                    {
                        (brdOptions as ReportContext).Dispose();
                    }
                }
            }
            SelectedReportData = null;
            PropertyChanged = null;
            ParentWorkflow = null;
            DataSourceProp = null;
            this.disposedValue = true;
        }
        /// <summary>
        /// The finalizer passes false, so only the reference clearing runs and the managed objects
        /// are left alone.
        /// </summary>
        ~ReportSource()
        {
            this.Dispose(false);
        }
        #endregion Report Context handling

    }
}
