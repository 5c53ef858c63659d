/*
 * Holds a detached copy of a client location for reports: its name, notes and an
 * Address_ReportSource built from the source address, plus workstation collection and selection
 * slots that raise PropertyChanged. It is built from ClientLocation_XML or any IClientLocation,
 * and its fields can be read by name through PropertyNames and GetPropertyValue. Adding or
 * removing workstations and saving or cancelling throw NotImplementedException, so callers read
 * from it and set only the plain properties.
 */
using System;

using System.ComponentModel;
using Cal.CalDB;
using Cal.CalIO;

namespace CalMAN_Workflow
{
    public class ClientLocation_ReportSource : IClientLocation, ICalDataSourceProvider, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The XML address goes through the Address_XML constructor of Address_ReportSource, so the
        /// location gets its own address object.
        /// </summary>
        public ClientLocation_ReportSource(ClientLocation_XML source)
        {
            Name = source.Name;
            Address = new Address_ReportSource(source.Address);
            Notes = source.Notes;
        }
        /// <summary>
        /// The address is turned into a TemporaryAddress first, so a new Address_ReportSource can
        /// be built whatever IAddress type source holds; source.Address must not be null.
        /// Workstations are not copied and stay null until assigned.
        /// </summary>
        public ClientLocation_ReportSource(IClientLocation source)
        {
            Name = source.Name;
            Address = new Address_ReportSource(source.Address.ToTemporaryAddress());
            Notes = source.Notes;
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
            // Private, so only the constructors choose the address object; callers change fields
            // on that object instead.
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
                    OnPropertyChanged("Description");
                }
            }
        }

        #region NotImplemented
        public bool SaveChanges()
        {
            throw new System.NotImplementedException();
        }

        public bool CancelChanges()
        {
            throw new System.NotImplementedException();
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

        private System.Collections.ObjectModel.ReadOnlyCollection<IWorkstation> _Workstations;
        /// <summary>
        /// Public setter and no constructor fills it, so it holds whatever a caller assigns, null
        /// by default.
        /// </summary>
        public System.Collections.ObjectModel.ReadOnlyCollection<IWorkstation> Workstations
        {
            get
            {
                return _Workstations;
            }
            set
            {
                if (value != _Workstations)
                {
                    _Workstations = value;
                    OnPropertyChanged("Workstations");
                }
            }
        }

        private IWorkstation _SelectedWorkstation;
        /// <summary>
        /// Raises PropertyChanged on change only; the value is not checked against Workstations, so
        /// any IWorkstation can be selected.
        /// </summary>
        public IWorkstation SelectedWorkstation
        {
            get
            {
                return _SelectedWorkstation;
            }
            set
            {
                if (value != _SelectedWorkstation)
                {
                    _SelectedWorkstation = value;
                    OnPropertyChanged("SelectedWorkstation");
                }
            }
        }

        public IWorkstation AddWorkstation(string name, string Description)
        {
            throw new System.NotImplementedException();
        }
        #endregion

        #region IContainerIdentity Members

        public bool RemoveWorkstation(IWorkstation oldStation)
        {
            throw new System.NotImplementedException();
        }

        #endregion

        #region ICalDataSourceProvider Members


        /// <summary>
        /// Lookup names come from ClientLocationNames, and GetPropertyValue hands a name and this
        /// instance to FieldValueReflectorProperty.
        /// </summary>
        public string[] PropertyNames
        {
            get { return CalDB_PropertyNames.ClientLocationNames; }
        }

        public IFieldValue GetPropertyValue(string propertyName)
        {
            return FieldValueReflectorProperty.GetPropertyValue(this, propertyName);
        }

        #endregion

        #region IClientLocation Members


        public IWorkstation AddWorkstation(string name, string description, string display_manufacturer, string display_model, string display_serial, string display_notes)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns true without touching Workstations.
        /// </summary>
        public bool TrimUnusedDefaultWorkstations()
        {
            return true;
        }

        #endregion
    }
}
