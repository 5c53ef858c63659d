/*
 * Tracks how many client licenses have been handed out against the pool granted by the application
 * licenses, and issues new ones to displays. The issued list is parsed from a comma-separated
 * string read from the licensing controller and ordered by date. The pool size is the sum of
 * ClientLicenses over appLic.Licenses. The issued list is rebuilt, and change events raised so
 * bound views refresh, in three cases: when appLic reports a Licenses change, when its Licenses
 * collection changes, and after each licensing attempt.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.ComponentModel;
using Cal.CalIO;


namespace CalMAN_Workflow
{
    public class ClientLicensing : INotifyPropertyChanged
    {
        CalAppPlatform.ICalLicensing licensingController;
        #region Constructors
        public ClientLicensing(CalAppPlatform.ICalLicensing loader, ApplicationLicensing appLic)
        {
            licensingController = loader;
            this.appLic = appLic;
            // The cast below throws InvalidCastException if appLic.Licenses does not implement
            // INotifyCollectionChanged; both handlers end in UpdateAvailableLics.
            appLic.PropertyChanged += appLic_PropertyChanged;
            ((INotifyCollectionChanged)appLic.Licenses).CollectionChanged += ClientLicensing_CollectionChanged;
            InitLicensedList();
        }

        void ClientLicensing_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateAvailableLics();
        }

        void InitLicensedList()
        {
            var licensedlistString = licensingController.LicensedClientList;
            var parsedLicenses = ParseClientLicenseString(licensedlistString);
            // OrderBy builds a fresh array each time, so the IssuedLicenses setter always sees a
            // new reference and always raises its events.
            IssuedLicenses = parsedLicenses.OrderBy(lic => lic.LicensedDate).ToArray(); 
        }

        static List<LicensedClient> ParseClientLicenseString(string licensedlistString) //Static for easier testing
        {
            var licStrings = licensedlistString.Split(QuickSplit.Comma);


            var result = new List<LicensedClient>();
            // Entries come in serial,date pairs, and the i + 1 bound drops a trailing unpaired
            // element. For "A,d2,B,d1,A,d0" with d0 earlier than d2, A is added, then B, then the
            // second A replaces the first and moves to the end.
            for (int i = 0; i + 1 < licStrings.Length; i += 2)
            {
                var sn = licStrings[i];

                var date = DateTime.MinValue;
                Utility.TryParseMMDDYY_DateTime(licStrings[i + 1], out date);

                var currentLic = new LicensedClient(sn, date);

                // LicensedClient is a struct, so a miss returns the default value whose serial
                // number is null, which the IsNullOrEmpty test below treats as not found.
                var existing = result.FirstOrDefault(lic => lic.ClientSerialNumber == sn); //check if serial number was already in our list

                if (string.IsNullOrEmpty(existing.ClientSerialNumber))
                {         
                    result.Add(currentLic);                    
                }
                else if (date < existing.LicensedDate) //Keep only the earliest license in the list
                {
                    result.Remove(existing);
                    result.Add(new LicensedClient (sn,date));
                }
            }
            return result;
        }

        void UpdateAvailableLics()
        {
            InitLicensedList();
            OnPropertyChanged("TotalLicenses");
            OnPropertyChanged("AvailableLicenses");
        }

        void appLic_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Licenses") UpdateAvailableLics();
        }
        #endregion

        #region Public Interface
        public LicensedClient[] IssuedLicenses
        {
            get { return _IssuedLicenses; }
            set
            {
                if (_IssuedLicenses != value)
                {
                    // A null value is not stored, yet the notifications below are still raised.
                    if (value != null) _IssuedLicenses = value;
                    OnPropertyChanged("IssuedLicenses");
                    OnPropertyChanged("IssuedLicCount");
                    OnPropertyChanged("AvailableLics");
                }
            }
        }

        private LicensedClient[] _IssuedLicenses = new LicensedClient[0];

        public int TotalLicenses
        {
            get { return appLic.Licenses.Sum(lic => lic.ClientLicenses); }
        }

        public int IssuedLicCount
        {
            get { return IssuedLicenses.Length; }
        }

        public int AvailableLics
        {
            get
            {
                // Clamped at zero, so a pool of 5 with 7 issued reports 0 rather than -2.
                return Math.Max(0, TotalLicenses - IssuedLicCount);
            }
        }
        #endregion

        #region INotifyPropertyChanged Interface
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        private ApplicationLicensing appLic;
        public bool DoClientLicensing(CalDisplay display)
        {
            var licResult = false;
            // A display whose serial number is already in the issued list may be licensed again
            // even when no slot is free.
            if (AvailableLics > 0 || IssuedLicenses.Any(lic => lic.ClientSerialNumber == display.ClientSerialNumber))
            {
                licResult = display.SetLicense();
                // Runs whether or not SetLicense succeeded, re-reading the issued list from the
                // controller so the counts reflect this attempt.
                UpdateAvailableLics();
            }
            return licResult;
        }
    }
    public struct LicensedClient
    {
        public string ClientSerialNumber { get; private set; }
        public DateTime LicensedDate { get; private set; }
        public LicensedClient(string serialNumber, DateTime licDate) : this()
        {
            ClientSerialNumber = serialNumber;
            LicensedDate = licDate;
        }
    }
}
