using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace Cal.CalDB
{
    /// <summary>
    /// The stored form of a client site and its workstations.
    /// </summary>
    public class ClientLocation_XML : CalDB_Record, IClientLocation
    {
        private string _Name;
        private string _Notes;

        /// <summary>
        /// Used by XmlSerializer and for new sites; it starts with an empty address, no
        /// workstations and no selection (-1).
        /// </summary>
        public ClientLocation_XML()
        {
            Address = new Address_XML();
            WorkstationList = new List<Workstation_XML>();
            SelectedWorkstationIndex = -1;
        }

        /// <summary>
        /// A copy of the site's own fields, without its workstations.
        /// </summary>
        public ClientLocation_XML(IClientLocation source)
            : this()
        {
            // Starts from the parameterless constructor, so the copy has no workstations and no
            // selection.
            Name = source.Name;
            Address = Address_XML.CopyOf(source.Address);
            Notes = source.Notes;
        }

        public string Name { get { return _Name; } set { SetField(ref _Name, value); } }
        public Address_XML Address { get; set; }
        public string Notes { get { return _Notes; } set { SetField(ref _Notes, value); } }

        /// <summary>
        /// Serialized under the name Workstations; the interface property with that name is ignored
        /// by XML.
        /// </summary>
        [XmlArray("Workstations")]
        public List<Workstation_XML> WorkstationList { get; set; }

        public int SelectedWorkstationIndex { get; set; }

        [XmlIgnore]
        public ReadOnlyCollection<IWorkstation> Workstations
        {
            // A new read-only snapshot on each call; a workstation added later does not appear in
            // an earlier snapshot.
            get { return new ReadOnlyCollection<IWorkstation>(WorkstationList.ToArray()); }
        }

        /// <summary>
        /// Only a workstation of this site can be selected; anything else clears the selection.
        /// </summary>
        [XmlIgnore]
        public IWorkstation SelectedWorkstation
        {
            get { return ItemAt(WorkstationList, SelectedWorkstationIndex); }
            set
            {
                // Stored as an index, so any removal from the list shifts what it points to.
                SelectedWorkstationIndex = WorkstationList.IndexOf(value as Workstation_XML);
                OnPropertyChanged("SelectedWorkstation");
            }
        }

        /// <summary>
        /// Adds a workstation to this site and writes the store.
        /// </summary>
        public IWorkstation AddWorkstation(string name, string description)
        {
            // Goes through AddChild, which writes the store.
            return AddChild(WorkstationList, new Workstation_XML() { Name = name, Description = description }, "Workstations");
        }

        public IWorkstation AddWorkstation(string name, string description, string manufacturer, string model, string serial, string notes)
        {
            IWorkstation workstation = AddWorkstation(name, description);
            // Each workstation added this way gets one display at 1, 1.
            workstation.AddDisplay(manufacturer, model, serial, notes, 1, 1);
            return workstation;
        }

        /// <summary>
        /// Removes workstations named DefaultName, except the selected one and any a stored session
        /// used at a site of this name. Removal shifts indexes, so the selection is set again from
        /// the kept reference.
        /// </summary>
        public bool TrimUnusedDefaultWorkstations()
        {
            IWorkstation selected = SelectedWorkstation;
            WorkstationList.RemoveAll(workstation => workstation != selected && workstation.Name == CalDB_XML_Source.DefaultName
                && (Owner == null || !Owner.IsInSession(Name, workstation.Name)));
            SelectedWorkstation = selected;
            return SaveChanges();
        }

        internal override void Attach(CalDB_XML_Source owner)
        {
            base.Attach(owner);
            // Workstations share their site's owner.
            WorkstationList.ForEach(workstation => workstation.Attach(owner));
        }

        IAddress IClientLocation.Address
        {
            get { return Address; }
        }

        protected override string[] FieldNames
        {
            get { return CalDB_PropertyNames.ClientLocationNames; }
        }
    }
}
