/*
 * Keeps a detached copy of a postal address for report output, with change notification on each
 * field. It is filled field by field from an Address_XML or from a TemporaryAddress, and can hand
 * its values back as a new TemporaryAddress, so an address can move between the XML form, the
 * temporary form and this report copy. Every string property follows one pattern: a private
 * backing field, and a setter that stores the value and raises PropertyChanged only when the new
 * value differs. OnPropertyChanged is the single place the event is raised.
 */
using System.ComponentModel;

using Cal.CalDB;

namespace CalMAN_Workflow
{
    public class Address_ReportSource : IAddress,INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public Address_ReportSource() { }
        /// <summary>
        /// Copies the nine address fields one by one; AddressID is not part of the copy and keeps
        /// its default of 0.
        /// </summary>
        public Address_ReportSource(Address_XML sourceAddress)
        {
            ContactName = sourceAddress.ContactName;
            Company = sourceAddress.Company;
            AddressLine1 = sourceAddress.AddressLine1;
            AddressLine2 = sourceAddress.AddressLine2;
            City = sourceAddress.City;
            State = sourceAddress.State;
            Zip = sourceAddress.Zip;
            Phone1 = sourceAddress.Phone1; 
            Phone2 = sourceAddress.Phone2;
        }
        /// <summary>
        /// Reuses UpdateFromTemporraryAddress, so this constructor and later refreshes copy exactly
        /// the same nine fields. No handler can be attached yet, so the setters raise nothing here.
        /// </summary>
        public Address_ReportSource(TemporaryAddress sourceAddress)
        {
            UpdateFromTemporraryAddress(sourceAddress);
        }
        public int AddressID { get; private set; }

        private string _ContactName;
        public string ContactName
        {
            get 
            {
                return _ContactName;
            }
            set
            {
                // String != compares contents, so assigning an equal string over an equal string
                // leaves the field alone and raises no event; a change to or from null does raise.
                if (value != _ContactName)
                {
                    _ContactName = value;
                    OnPropertyChanged("ContactName");
                }
            }
        }
        private string _Company;
        public string Company
        {
            get
            {
                return _Company;
            }
            set
            {
                if (value != _Company)
                {
                    _Company = value;
                    OnPropertyChanged("Company");
                }
            }
        }
        private string _AddressLine1;
        public string AddressLine1
        {
            get
            {
                return _AddressLine1;
            }
            set
            {
                if (value != _AddressLine1)
                {
                    _AddressLine1 = value;
                    OnPropertyChanged("AddressLine1");
                }
            }
        }
        private string _AddressLine2;
        public string AddressLine2
        {
            get
            {
                return _AddressLine2;
            }
            set
            {
                if (value != _AddressLine2)
                {
                    _AddressLine2 = value;
                    OnPropertyChanged("AddressLine2");
                }
            }
        }
        private string _City;
        public string City
        {
            get
            {
                return _City;
            }
            set
            {
                if (value != _City)
                {
                    _City = value;
                    OnPropertyChanged("City");
                }
            }
        }
        private string _State;
        public string State
        {
            get
            {
                return _State;
            }
            set
            {
                if (value != _State)
                {
                    _State = value;
                    OnPropertyChanged("State");
                }
            }
        }
        private string _Zip;
        public string Zip
        {
            get
            {
                return _Zip;
            }
            set
            {
                if (value != _Zip)
                {
                    _Zip = value;
                    OnPropertyChanged("Zip");
                }
            }
        }
        /// <summary>
        /// Computed on every read from City, State and Zip through
        /// TemporaryAddress.CityStateZipFormat; it has no field of its own, so it always follows
        /// the three parts.
        /// </summary>
        public string CityStateZip
        {
            get
            {
                return TemporaryAddress.CityStateZipFormat(City, State, Zip);
            }
        }
        private string _Phone1;
        public string Phone1
        {
            get
            {
                return _Phone1;
            }
            set
            {
                if (value != _Phone1)
                {
                    _Phone1 = value;
                    OnPropertyChanged("Phone1");
                }
            }
        }
        private string _Phone2;
        public string Phone2
        {
            get
            {
                return _Phone2;
            }
            set
            {
                if (value != _Phone2)
                {
                    _Phone2 = value;
                    OnPropertyChanged("Phone2");
                }
            }
        }
        public bool SaveChanges()
        {
            //no point saving, these represent how it will appear in history so no need to save since it will overwrite history entries
            return false;
        }
        /// <summary>
        /// Builds a new TemporaryAddress from the current nine fields. Other report-source classes
        /// call ToTemporaryAddress on an IAddress and pass the result to the TemporaryAddress
        /// constructor above, so the two form the round trip for copying an address.
        /// </summary>
        public TemporaryAddress ToTemporaryAddress()
        {
            TemporaryAddress temp = new TemporaryAddress()
            {
                ContactName = ContactName,
                Company = Company,
                AddressLine1 = AddressLine1,
                AddressLine2 = AddressLine2,
                City = City,
                State = State,
                Zip = Zip,
                Phone1 = Phone1,
                Phone2 = Phone2
            };
            return temp;
        }

        /// <summary>
        /// Overwrites all nine fields from tempAddress, raising PropertyChanged for each one whose
        /// value differs; tempAddress must not be null.
        /// </summary>
        public void UpdateFromTemporraryAddress(TemporaryAddress tempAddress)
        {
            ContactName = tempAddress.ContactName;
            Company = tempAddress.Company;
            AddressLine1 = tempAddress.AddressLine1;
            AddressLine2 = tempAddress.AddressLine2;
            City = tempAddress.City;
            State = tempAddress.State;
            Zip = tempAddress.Zip;
            Phone1 = tempAddress.Phone1;
            Phone2 = tempAddress.Phone2;
        }

        /// <summary>
        /// Returns false without touching any field, matching SaveChanges.
        /// </summary>
        public bool CancelChanges()
        {
            return false;
        }

        /// <summary>
        /// The delegate is copied to a local before the null check, so a handler removed between
        /// the check and the call cannot cause a null invocation; with no subscribers nothing is
        /// raised.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
