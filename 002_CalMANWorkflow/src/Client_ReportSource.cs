/*
 * Holds a detached copy of a client for reports: name, notes, email and an address, each raising
 * PropertyChanged when changed. It can be built from an older customer record, from Client_XML or
 * from any IClient, and exposes its fields by name through PropertyNames and GetPropertyValue.
 * Saving and cancelling return false, while adding or removing locations throws
 * NotImplementedException.
 */
using System;
using System.Linq;
using System.ComponentModel;

using Cal.CalDB;
using Cal.CalIO;

namespace CalMAN_Workflow
{
    public class Client_ReportSource: IClient, ICalDataSourceProvider, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Joins first and last name with a space, so "First" and "Last" give "First Last", and
        /// builds the address from the flat fields of the older record: StreetAddress becomes
        /// AddressLine1, while ContactName, Company and AddressLine2 stay null.
        /// </summary>
        public Client_ReportSource(ReportCustomerInfo oldSource) 
        {
            Name = oldSource.FirstName + " " + oldSource.LastName;
            Notes = oldSource.Notes;
            Email = oldSource.EmailAddress;
            Address = new Address_ReportSource()
            {
                AddressLine1 = oldSource.StreetAddress,
                City = oldSource.City,
                State = oldSource.State,
                Zip = oldSource.Zip,
                Phone1 = oldSource.PhoneNumber1,
                Phone2 = oldSource.PhoneNumber2
            };
        }
        public Client_ReportSource(Client_XML source)
        {
            Name = source.Name;
            // The XML address goes through the Address_XML constructor, giving this client its own
            // address object.
            Address = new Address_ReportSource(source.Address);
            Notes = source.Notes;
            Email = source.Email;
        }
        public Client_ReportSource(IClient source)
        {
            Name = source.Name;
            // Goes through ToTemporaryAddress so any IAddress implementation can be copied into a
            // new Address_ReportSource; source.Address must not be null.
            Address = new Address_ReportSource(source.Address.ToTemporaryAddress());
            Notes = source.Notes;
            Email = source.Email;
        }
        private string _Name;
        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                if (value != _Name)
                {
                    _Name = value;
                    OnPropertyChanged("Name");
                }
            }
        }
        private IAddress _Address;
        public IAddress Address
        {
            get
            {
                return _Address;
            }
            // Private, so only the constructors choose the address object.
            private set
            {
                if (value != _Address)
                {
                    _Address = value;
                    OnPropertyChanged("Address");
                }
            }
        }

        private string _Notes;
        public string Notes
        {
            get
            {
                return _Notes;
            }
            set
            {
                if (value != _Notes)
                {
                    _Notes = value;
                    OnPropertyChanged("Notes");
                }
            }
        }

        private string _Email;
        public string Email
        {
            get
            {
                return _Email;
            }
            set
            {
                if (value != _Email)
                {
                    _Email = value;
                    OnPropertyChanged("Email");
                }
            }
        }
        #region NotImplemented
        /// <summary>
        /// Returns false and writes nothing; CancelChanges below does the same.
        /// </summary>
        public bool SaveChanges()
        {
            return false;
        }

        public bool CancelChanges()
        {
            return false;
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region IParentIdentity Members

        private System.Collections.ObjectModel.ReadOnlyCollection<IClientLocation> _Locations;
        public System.Collections.ObjectModel.ReadOnlyCollection<IClientLocation> Locations
        {
            get
            {
                return _Locations;
            }
            // Private and not assigned by any constructor, so Locations stays null on every
            // instance built here.
            private set
            {
                if (value != _Locations)
                {
                    _Locations = value;
                    OnPropertyChanged("Locations");
                }
            }
        }

        private IClientLocation _SelectedLocation;
        /// <summary>
        /// Accepts any IClientLocation and raises PropertyChanged on change; the value is not
        /// checked against Locations.
        /// </summary>
        public IClientLocation SelectedLocation
        {
            get
            {
                return _SelectedLocation;
            }
            set
            {
                if(value != _SelectedLocation)
                {
                    _SelectedLocation = value;
                    OnPropertyChanged("SelectedLocation");
                }
            }
        }

        public IClientLocation AddLocation(string name, string notes, TemporaryAddress address)
        {
            throw new System.NotImplementedException();
        }
        #endregion

        #region IContainerIdentity Members

        public bool RemoveLocation(IClientLocation removeLocation)
        {
            throw new System.NotImplementedException();
        }
        #endregion

        #region ICalDataSourceProvider Members


        public string[] PropertyNames
        {
            get { return CalDB_PropertyNames.ClientNames; }
        }

        /// <summary>
        /// Passes the name and this instance to FieldValueReflectorProperty; the names on offer are
        /// those of ClientNames above.
        /// </summary>
        public IFieldValue GetPropertyValue(string propertyName)
        {
            return FieldValueReflectorProperty.GetPropertyValue(this, propertyName);
        }
        #endregion

    }
}
