/*
 * Stores a calibrator's name, email, phone, notes and logo as a detached copy for reports, raising
 * PropertyChanged when a field changes. It can be built from an older calibrator record, from
 * Calibrator_XML or from any ICalibrator, and exposes its fields for lookup by name through
 * PropertyNames and GetPropertyValue.
 */
using System.ComponentModel;
using System.Drawing;
using Cal.CalDB;
using Cal.CalIO;

namespace CalMAN_Workflow
{
    public class Calibrator_ReportSource : ICalibrator, ICalDataSourceProvider, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Joins first and last name with one space, so "First" and "Last" give "First Last"; the
        /// older record supplies no logo, so Logo stays null.
        /// </summary>
        public Calibrator_ReportSource(XML_CalibratorInfo oldSource)
        {
            Name = oldSource.FirstName + " " + oldSource.LastName;
            Email = oldSource.PersonalEmail;
            Phone = oldSource.CellPhone;
            Notes = oldSource.CalibratorNote;
        }
        public Calibrator_ReportSource(Calibrator_XML source)
        {
            Name = source.Name;
            Email = source.Email;
            Phone = source.Phone;
            Notes = source.Notes;
            Logo = source.Logo;
        }
        /// <summary>
        /// Copies from any ICalibrator, so an existing calibrator or another report copy can be
        /// snapshotted again; later changes to source are not followed.
        /// </summary>
        public Calibrator_ReportSource(ICalibrator source)
        {
            Name = source.Name;
            Email = source.Email;
            Phone = source.Phone;
            Notes = source.Notes;
            Logo = source.Logo;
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
        private string _Phone;
        public string Phone
        {
            get
            {
                return _Phone;
            }
            set
            {
                if (value != _Phone)
                {
                    _Phone = value;
                    OnPropertyChanged("Phone");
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
        private Image _Logo;
        public Image Logo
        {
            get
            {
                return _Logo;
            }
            set
            {
                if (value != _Logo)
                {
                    _Logo = value;
                    OnPropertyChanged("Logo");
                }
            }
        }
        public bool SaveChanges()
        {
            //no point saving, these represent how it will appear in history so no need to save since it will overwrite history entries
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


        /// <summary>
        /// Returns the shared CalibratorNames list; GetPropertyValue takes one of those names and
        /// passes it with this instance to FieldValueReflectorProperty.
        /// </summary>
        public string[] PropertyNames
        {
            get { return CalDB_PropertyNames.CalibratorNames; }
        }

        public IFieldValue GetPropertyValue(string propertyName)
        {
            return FieldValueReflectorProperty.GetPropertyValue(this, propertyName);
        }


        #region ICalibrator Members


        /// <summary>
        /// Fixed at -1 rather than copied, since none of the constructors read an ID from their
        /// source.
        /// </summary>
        public int ID
        {
            get { return -1; }
        }

        #endregion
    }
}
