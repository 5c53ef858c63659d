namespace Cal.CalDB
{
    /// <summary>
    /// The stored form of a display and its measured targets.
    /// </summary>
    public class Display_XML : CalDB_Record, IDisplays
    {
        private string _Manufacturer;
        private string _Model;
        private string _Serial;
        private string _Notes;
        private int _Row;
        private int _Col;

        /// <summary>
        /// AuxData starts empty rather than null; a file without it deserializes with this empty
        /// one.
        /// </summary>
        public Display_XML()
        {
            AuxData = new DisplayAuxData();
        }

        /// <summary>
        /// Copies the display's own fields only; AuxData stays a new empty one.
        /// </summary>
        public Display_XML(IDisplays source)
            : this()
        {
            Manufacturer = source.Manufacturer;
            Model = source.Model;
            Serial = source.Serial;
            Notes = source.Notes;
            Row = source.Row;
            Col = source.Col;
        }

        public string Manufacturer { get { return _Manufacturer; } set { SetField(ref _Manufacturer, value); } }
        public string Model { get { return _Model; } set { SetField(ref _Model, value); } }
        public string Serial { get { return _Serial; } set { SetField(ref _Serial, value); } }
        public string Notes { get { return _Notes; } set { SetField(ref _Notes, value); } }
        public int Row { get { return _Row; } set { SetField(ref _Row, value); } }
        public int Col { get { return _Col; } set { SetField(ref _Col, value); } }
        public DisplayAuxData AuxData { get; set; }

        protected override string[] FieldNames
        {
            get { return CalDB_PropertyNames.DisplayNames; }
        }
    }
}
