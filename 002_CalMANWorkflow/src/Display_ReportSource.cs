/*
 * Holds a detached copy of a display for reports: manufacturer, model, serial, notes and its grid
 * position as Row and Col, with PropertyChanged raised on each change. Name is computed from
 * model, serial and position, so the setters of those four also announce "Name". It is built from
 * Display_XML or any IDisplays, exposes its fields by name through PropertyNames and
 * GetPropertyValue, and reports itself as neither default nor removable.
 */
using System.ComponentModel;

using Cal.CalDB;
using Cal.CalIO;

namespace CalMAN_Workflow
{
    public class Display_ReportSource : IDisplays, ICalDataSourceProvider, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Copies six fields; ConnectXML and AuxData are not copied and keep their defaults.
        /// </summary>
        public Display_ReportSource(Display_XML source)
        {
            Manufacturer = source.Manufacturer;
            Model = source.Model;
            Serial = source.Serial;
            Notes = source.Notes;
            Row = source.Row;
            Col = source.Col;
        }
        /// <summary>
        /// Same six fields as the XML constructor, read from any IDisplays; source must not be
        /// null.
        /// </summary>
        public Display_ReportSource(IDisplays source)
        {
            Manufacturer = source.Manufacturer;
            Model = source.Model;
            Serial = source.Serial;
            Notes = source.Notes;
            Row = source.Row;
            Col = source.Col;
        }
        /// <summary>
        /// Built on each read as "{Model} {Serial} - {Col},{Row}"; for example Model "M1", Serial
        /// "42", Col 2 and Row 1 give "M1 42 - 2,1". A null Model or Serial becomes empty text in
        /// the result.
        /// </summary>
        public string Name
        {
            get 
            {
                return string.Format("{0} {1} - {2},{3}", Model, Serial, Col, Row);
            }
        }
        private string _Manufacturer;
        public string Manufacturer
        {
            get
            {
                return _Manufacturer;
            }
            set
            {
                if (value != _Manufacturer)
                {
                    _Manufacturer = value;
                    OnPropertyChanged("Manufacturer");
                }
            }
        }
        private string _Model;
        public string Model
        {
            get
            {
                return _Model;
            }
            set
            {
                if (value != _Model)
                {
                    _Model = value;
                    OnPropertyChanged("Model");
                    // Name depends on Model, so listeners of Name are told to re-read it too;
                    // Manufacturer and Notes are not part of Name and raise only their own names.
                    OnPropertyChanged("Name");
                }
            }
        }
        private string _Serial;
        public string Serial
        {
            get
            {
                return _Serial;
            }
            set
            {
                if (value != _Serial)
                {
                    _Serial = value;
                    OnPropertyChanged("Serial");
                    OnPropertyChanged("Name");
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
        private string _ConnectXML;
        public string ConnectXML
        {
            get
            {
                return _ConnectXML;
            }
            set
            {
                if (value != _ConnectXML)
                {
                    _ConnectXML = value;
                    OnPropertyChanged("ConnectXML");
                }
            }
        }
        private int _Row;
        public int Row
        {
            get
            {
                return _Row;
            }
            set
            {
                // int comparison, so assigning the same position raises neither Row nor Name.
                if (value != _Row)
                {
                    _Row = value;
                    OnPropertyChanged("Row");
                    OnPropertyChanged("Name");
                }
            }
        }
        private int _Col;
        public int Col
        {
            get
            {
                return _Col;
            }
            set
            {
                if (value != _Col)
                {
                    _Col = value;
                    OnPropertyChanged("Col");
                    OnPropertyChanged("Name");
                }
            }
        }
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        public bool SaveChanges()
        {
            //no point saving, these represent how it will appear in history so no need to save since it will overwrite history entries
            return false;
        }


        #region ICalDataSourceProvider Members


        public string[] PropertyNames
        {
            get { return CalDB_PropertyNames.DisplayNames; }
        }

        public IFieldValue GetPropertyValue(string propertyName)
        {
            return FieldValueReflectorProperty.GetPropertyValue(this, propertyName);
        }

        #endregion
        #region IDisplays Members


        /// <summary>
        /// Private setter and no constructor assigns it, so it is null on every instance built
        /// here.
        /// </summary>
        public DisplayAuxData AuxData { get; private set; }

        /// <summary>
        /// Always false, and IsRemovable below also always returns false, whatever the copied
        /// fields hold.
        /// </summary>
        public bool IsDefault()
        {
            return false;
        }

        public bool IsRemovable()
        {
            return false;
        }

        #endregion
    }
}
