using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace Cal.CalDB
{
    /// <summary>
    /// The stored form of a workstation, its displays and its targets.
    /// </summary>
    public class Workstation_XML : CalDB_Record, IWorkstation
    {
        private string _Name;
        private string _Description;

        public Workstation_XML()
        {
            DisplayList = new List<Display_XML>();
            SelectedDisplayIndex = -1;
            AuxData = new WorkstationAuxData();
        }

        /// <summary>
        /// A copy of the workstation's name and description, without its displays.
        /// </summary>
        public Workstation_XML(IWorkstation source)
            : this()
        {
            Name = source.Name;
            Description = source.Description;
        }

        public string Name { get { return _Name; } set { SetField(ref _Name, value); } }
        public string Description { get { return _Description; } set { SetField(ref _Description, value); } }
        public WorkstationAuxData AuxData { get; set; }

        [XmlArray("Displays")]
        public List<Display_XML> DisplayList { get; set; }

        public int SelectedDisplayIndex { get; set; }

        [XmlIgnore]
        public ReadOnlyCollection<IDisplays> Displays
        {
            get { return new ReadOnlyCollection<IDisplays>(DisplayList.ToArray()); }
        }

        /// <summary>
        /// Only a display of this workstation can be selected; anything else clears the selection.
        /// </summary>
        [XmlIgnore]
        public IDisplays SelectedDisplay
        {
            get { return ItemAt(DisplayList, SelectedDisplayIndex); }
            set
            {
                SelectedDisplayIndex = DisplayList.IndexOf(value as Display_XML);
                OnPropertyChanged("SelectedDisplay");
            }
        }

        /// <summary>
        /// Adds a display to this workstation and writes the store.
        /// </summary>
        public IDisplays AddDisplay(string manufacturer, string model, string serial, string notes, int col, int row)
        {
            Display_XML display = new Display_XML() { Manufacturer = manufacturer, Model = model, Serial = serial, Notes = notes, Col = col, Row = row };
            return AddChild(DisplayList, display, "Displays");
        }

        internal override void Attach(CalDB_XML_Source owner)
        {
            base.Attach(owner);
            DisplayList.ForEach(display => display.Attach(owner));
        }

        protected override string[] FieldNames
        {
            get { return CalDB_PropertyNames.WorkstationNames; }
        }
    }
}
