using System.ComponentModel;
using System.Runtime.CompilerServices;
using Cal.CalIO;

namespace Cal.CalDB
{
    /// <summary>
    /// A calibration session being worked on: who calibrates, for whom, where and on which
    /// display, with its notes and the measured data before and after.
    /// </summary>
    public class TemporaryCalibration : ICalDataSourceProvider
    {
        private IIdentity _Identity;
        private ICalibrator _Calibrator;
        private IClient _Client;
        private IClientLocation _Location;
        private IWorkstation _Workstation;
        private IDisplays _Display;
        private string _Name;
        private string _Description;
        private string _PreNotes;
        private string _PostNotes;

        public TemporaryCalibration()
        {
        }

        /// <summary>
        /// A copy of another session.
        /// </summary>
        public TemporaryCalibration(TemporaryCalibration source)
        {
            // Fields are set directly, so copying raises no change events. Linked records are
            // shared, not duplicated, and the copy starts with no PropertyChanged subscribers.
            _Identity = source.Identity;
            _Calibrator = source.Calibrator;
            _Client = source.Client;
            _Location = source.Location;
            _Workstation = source.Workstation;
            _Display = source.Display;
            _Name = source.Name;
            _Description = source.Description;
            _PreNotes = source.PreNotes;
            _PostNotes = source.PostNotes;
            PreData = source.PreData;
            PostData = source.PostData;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Each setter raises PropertyChanged only when the value actually changes.
        /// </summary>
        public IIdentity Identity { get { return _Identity; } set { SetField(ref _Identity, value); } }
        public ICalibrator Calibrator { get { return _Calibrator; } set { SetField(ref _Calibrator, value); } }
        public IClient Client { get { return _Client; } set { SetField(ref _Client, value); } }
        public IClientLocation Location { get { return _Location; } set { SetField(ref _Location, value); } }
        public IWorkstation Workstation { get { return _Workstation; } set { SetField(ref _Workstation, value); } }
        public IDisplays Display { get { return _Display; } set { SetField(ref _Display, value); } }
        public string Name { get { return _Name; } set { SetField(ref _Name, value); } }
        public string Description { get { return _Description; } set { SetField(ref _Description, value); } }
        public string PreNotes { get { return _PreNotes; } set { SetField(ref _PreNotes, value); } }
        public string PostNotes { get { return _PostNotes; } set { SetField(ref _PostNotes, value); } }

        /// <summary>
        /// The data measured before calibration, as XML.
        /// </summary>
        public string PreData { get; set; }

        /// <summary>
        /// The data measured after calibration, as XML.
        /// </summary>
        public string PostData { get; set; }

        /// <summary>
        /// The session fields that reports show; GetPropertyValue resolves these names against this
        /// object.
        /// </summary>
        public string[] PropertyNames
        {
            get { return CalDB_PropertyNames.CalibrationNames; }
        }

        public IFieldValue GetPropertyValue(string propertyName)
        {
            // The returned value reads and writes this session's property by reflection.
            return FieldValueReflectorProperty.GetPropertyValue(this, propertyName);
        }

        public void SetPreDataAsXML(IContextInfo context)
        {
            // Replaces any earlier pre-calibration data with the context's serialized data as a
            // single XML string.
            PreData = CalXML_Writer.ObjectToXML_String(context.GetSerializedData());
        }

        public void SetPostDataAsXML(IContextInfo context)
        {
            // Replaces any earlier post-calibration data, in the same form as PreData.
            PostData = CalXML_Writer.ObjectToXML_String(context.GetSerializedData());
        }

        /// <summary>
        /// The static Equals handles null on either side. CallerMemberName supplies the property
        /// name, so each setter raises its own name.
        /// </summary>
        private void SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (!Equals(field, value))
            {
                field = value;
                // Copied to a local so a handler removed between the check and the call does not
                // leave a null.
                PropertyChangedEventHandler handler = PropertyChanged;
                if (handler != null)
                {
                    handler(this, new PropertyChangedEventArgs(propertyName));
                }
            }
        }
    }
}
