/*
 * Loads license definitions from feature XML, then rebuilds the list of installed licenses from
 * the licensing controller after construction, after an add and after an erase. Each rebuild reads
 * name/value pairs from the "CalMANv5" device, keeps only values defined in the XML, and sorts
 * them by display order. It then merges the permissions of valid licenses and picks the base
 * license. Listeners are told through PropertyChanged. The definitions dictionary must be filled
 * before any rebuild, because every lookup indexes it by license value.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Forms;
using Cal.CalIO;


namespace CalMAN_Workflow
{
    public class ApplicationLicensing : INotifyPropertyChanged
    {
        #region Licensing Controller
        private CalAppPlatform.ICalLicensing licensingController;
        #endregion

        #region Properties
        public ReadOnlyObservableCollection<LicenseDescription> Licenses { get; private set; }
        /// <summary>
        /// Backing list for the read-only Licenses view; it is cleared and refilled on each
        /// rebuild, so observers see a Clear followed by one Add per license.
        /// </summary>
        ObservableCollection<LicenseDescription> theLicenseDescriptions = new ObservableCollection<LicenseDescription>();

        /// <summary>
        /// License definitions from the constructor's XML, keyed by each license's Value; later
        /// lookups use the integer a device reports.
        /// </summary>
        Dictionary<int, License> AllLicenses = new Dictionary<int, License>();

        public ClientLicensing ClientLicenses { get; private set; }

        public string DefaultLicenseDevice { get; private set; }

        LicensePermissions _CurrentPermissions;

        public LicensePermissions CurrentPermissions
        {
            get { return _CurrentPermissions; } 
        }
         
        public event PropertyChangedEventHandler PropertyChanged;

        InUseLicense _CurrentBaseLicense;
        public InUseLicense CurrentBaseLicense
        {
            get { return _CurrentBaseLicense; }
            set
            {
                // Change notice is raised only when the reference differs, so re-assigning the
                // same object stays silent.
                if (value != _CurrentBaseLicense)
                {
                    _CurrentBaseLicense = value;
                    OnPropertyChanged("CurrentBaseLicense");
                }
            }
        }
        #endregion

        #region Async Event Handlers
        protected void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(info));
        }
        #endregion

        public ApplicationLicensing(string xml, CalAppPlatform.ICalLicensing licensing)
        {
            Licenses = new ReadOnlyObservableCollection<LicenseDescription>(theLicenseDescriptions);
            licensingController = licensing;

            // Get all Licenses
            XmlSerializer ser = new XmlSerializer(typeof(FeaturesRoot));
            TextReader reader = new StringReader(xml);
            FeaturesRoot data;
            try
            {
                // A parse failure is rethrown with at most the first 75 characters of the XML in
                // the message, with the parser error as the inner exception.
                data = (FeaturesRoot)ser.Deserialize(reader);
            }
            catch (Exception ex)
            {
                if (xml != null && xml.Length > 75)
                    xml = xml.Substring(0, 75);
                throw new Exception("ApplicationLicensing\n" + xml ,ex);
            }

            foreach (License_XML xtg in data.License)
            {
                License newLicenseEntry = new License(xtg);
                // Dictionary.Add throws if two definitions share the same Value.
                AllLicenses.Add(newLicenseEntry.Value, newLicenseEntry);
            }

            DefaultLicenseDevice = licensing.LicenseDevices;
            // The definitions are already loaded at this point, so the rebuild can map device
            // values to them; a rebuild with no valid license throws out of the constructor.
            InitializeLicenses();

            ClientLicenses = new ClientLicensing(licensing, this);
        }

        /******************** BEGIN PUBLIC METHODS **************************/

        public bool AddLicense(string license)
        {
            // The snapshot is taken before the controller call so the rebuilt list can be compared
            // against it.
            List<LicenseDescription> oldLicense = theLicenseDescriptions.ToList();
            licensingController.LicenseAdd(license, DefaultLicenseDevice);
            InitializeLicenses();
            // True when the rebuild gained an entry or holds any description not in the snapshot;
            // an InvalidLicenseException from the rebuild passes through to the caller.
            return CompareLicenseDescriptions(oldLicense, theLicenseDescriptions);
        }

        public void ClearAllLicenses(string serialNumber)
        {
            licensingController.LicenseErase(serialNumber);
            InitializeLicenses();
        }

        public int GetLicenseCount()
        { 
            string[] allLicences = licensingController.LicensedClientList.Split(',');
            return 0;
        }

        private bool CompareLicenseDescriptions(List<LicenseDescription> oldDescriptions, ObservableCollection<LicenseDescription> newDescriptions)
        {
            // A longer new list counts as a change at once. Otherwise each new entry is checked
            // for membership with Contains, which uses LicenseDescription's equality.
            if (oldDescriptions.Count < newDescriptions.Count)
                return true;
            else
            {
                foreach (LicenseDescription newDescription in newDescriptions)
                    if (!oldDescriptions.Contains(newDescription))
                        return true;
                return false;
            }
        }

        /******************** BEGIN PRIVATE METHODS **************************/

        private void InitializeLicenses()
        {
            List<LicenseDescription> allDescriptions = new List<LicenseDescription>();
            string licenseDevices = licensingController.LicenseDevices;
            string[] connectedDevices = new string[] {};
            if (!string.IsNullOrWhiteSpace(licenseDevices))
                connectedDevices = licenseDevices.Split(',');

            foreach (string serialNumber in connectedDevices)
            {
                // Only the device reported as "CalMANv5" is enumerated; any other serial in the
                // comma list is skipped.
                if (serialNumber == "CalMANv5")
                {
                    string licenseEnum = licensingController.LicenseEnum(serialNumber);
                    string[] xtg = licenseEnum.Split(',');
                    // The enumeration is read as name,value pairs. For "A,3,B,7" it gives (A,3)
                    // and (B,7); a trailing odd item is ignored.
                    for (int i = 0; i < xtg.Length - 1; i += 2)
                    {
                        int licenseValue;
                        // A value that fails to parse becomes 0 and is then looked up like any
                        // other key.
                        int.TryParse(xtg[i + 1], out licenseValue);
                        var str = xtg[i];
                        LicenseDescription newLicense;
                        if (TryGetLicense(licenseValue, str, out newLicense))
                        {
                            allDescriptions.Add(newLicense);
                        }
                    }
                }
            }
            {
                var xyz = allDescriptions.OrderBy(LicenseDescription => LicenseDescription.DisplayOrder).ToList();
                // The old entries are gone before validity is checked, so the public list keeps
                // the new, invalid set even when the method throws below.
                theLicenseDescriptions.Clear();
                bool validFound = false;
                foreach (LicenseDescription lic in xyz)
                {
                    if (lic.IsValid)
                        validFound = true;
                    theLicenseDescriptions.Add(lic);
                }
                // An empty result counts as having no valid license. This includes a controller
                // that reports no devices.
                if (!validFound)
                {
                    UI_IUserInteraction.Prompt.ShowUserMessage(Localizer.LOC("LICENSE_CORRUPT"), "", MessageBoxIcon.Asterisk);
                    throw new InvalidLicenseException();
                }
                {
                    // Permissions and the base license are rebuilt only after at least one valid
                    // license is confirmed, so failed rebuilds leave the previous permissions in
                    // place.
                    LicensePermissions[] items = GetActiveLicensePermissions();
                    _CurrentPermissions = new LicensePermissions(items);

                    SetBaseLicense();

                    OnPropertyChanged("CurrentPermissions");
                }
            }
        }

        private LicensePermissions[] GetActiveLicensePermissions()
        {
            LicenseDescription[] activeLicenses = theLicenseDescriptions.Where(LicenseDescription => LicenseDescription.IsValid).ToArray();

            List<LicensePermissions> allPermissions = new List<LicensePermissions>();
            foreach (LicenseDescription license in activeLicenses)
            {
                // The save data of a license with an expiration is flagged IsEval before its
                // permissions are built.
                License_XML xml = AllLicenses[license.Value].GetSaveData();
                if (license.HasExpiration)
                    xml.IsEval = true;
                var xyz = new LicensePermissions(xml);
                allPermissions.Add(xyz);
            }
            return allPermissions.ToArray();
        }

        private void SetBaseLicense()
        {
            LicenseDescription[] activeLicenses = theLicenseDescriptions.Where(LicenseDescription => LicenseDescription.IsValid).ToArray();
            // The list is in display order, so the first valid Base license wins. If there is
            // none, CurrentBaseLicense keeps its previous value.
            foreach (LicenseDescription ld in activeLicenses)
            {
                var xyz = AllLicenses[ld.Value];
                if (xyz.LicenseType == LicenseTypes.Base)
                {
                    if (!ld.HasExpiration)
                        CurrentBaseLicense = new InUseLicense(xyz.GetSaveData());
                    else
                        CurrentBaseLicense = new InUseLicense(xyz.GetSaveData(), ld.ExpirationDate);

                    break;
                }
            }
        }

        private bool TryGetLicense(int licenseValue, string e, out LicenseDescription newLicense)
        {
            newLicense = null;
            // Values with no matching definition yield false and are left out of the list. Matches
            // take their display text from the definition and the device-reported name from e.
            if (AllLicenses.Keys.Contains(licenseValue))
            {
                string newDisplayString =
                    AllLicenses[licenseValue].DisplayString;
                newLicense = new LicenseDescription(newDisplayString
                    ,e
                    , licenseValue);
                return true;
            }
            return false;
        }

        public string LicenseType(int value)
        {
            if (AllLicenses.Keys.Contains(value))
            {
                return AllLicenses[value].Key;
            }
            // An unknown value returns an empty string instead of throwing.
            return "";
        }
    }
}
