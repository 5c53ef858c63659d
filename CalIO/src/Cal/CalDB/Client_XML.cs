using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace Cal.CalDB
{
    /// <summary>
    /// The stored form of a customer and its sites.
    /// </summary>
    public class Client_XML : CalDB_Record, IClient
    {
        private string _Name;
        private string _Notes;
        private string _Email;

        /// <summary>
        /// Used by XmlSerializer and for new clients; it starts with an empty address, no sites and
        /// no selection (-1).
        /// </summary>
        public Client_XML()
        {
            Address = new Address_XML();
            LocationList = new List<ClientLocation_XML>();
            SelectedLocationIndex = -1;
        }

        /// <summary>
        /// A copy of the client's own fields, without its sites.
        /// </summary>
        public Client_XML(IClient source)
            : this()
        {
            // Starts from the parameterless constructor, so the copy has no sites and no
            // selection.
            Name = source.Name;
            Address = Address_XML.CopyOf(source.Address);
            Notes = source.Notes;
            Email = source.Email;
        }

        public string Name { get { return _Name; } set { SetField(ref _Name, value); } }
        public Address_XML Address { get; set; }
        public string Notes { get { return _Notes; } set { SetField(ref _Notes, value); } }
        public string Email { get { return _Email; } set { SetField(ref _Email, value); } }

        /// <summary>
        /// Serialized under the name Locations; the interface property with that name is ignored by
        /// XML.
        /// </summary>
        [XmlArray("Locations")]
        public List<ClientLocation_XML> LocationList { get; set; }

        public int SelectedLocationIndex { get; set; }

        [XmlIgnore]
        public ReadOnlyCollection<IClientLocation> Locations
        {
            // A new read-only snapshot on each call; a site added later does not appear in an
            // earlier snapshot.
            get { return new ReadOnlyCollection<IClientLocation>(LocationList.ToArray()); }
        }

        /// <summary>
        /// Only a site of this client can be selected; anything else clears the selection.
        /// </summary>
        [XmlIgnore]
        public IClientLocation SelectedLocation
        {
            get { return ItemAt(LocationList, SelectedLocationIndex); }
            set
            {
                // IndexOf gives -1 for null or for a site of another client, and -1 is stored as
                // no selection.
                SelectedLocationIndex = LocationList.IndexOf(value as ClientLocation_XML);
                OnPropertyChanged("SelectedLocation");
            }
        }

        /// <summary>
        /// Adds a site to this client and writes the store.
        /// </summary>
        public IClientLocation AddLocation(string name, string notes, TemporaryAddress address)
        {
            ClientLocation_XML location = new ClientLocation_XML() { Name = name, Notes = notes };
            // Without an address the site keeps the empty one its constructor made.
            if (address != null)
            {
                location.Address = new Address_XML(address);
            }
            return AddChild(LocationList, location, "Locations");
        }

        internal override void Attach(CalDB_XML_Source owner)
        {
            base.Attach(owner);
            // Sites, and through them their workstations, share their client's owner.
            LocationList.ForEach(location => location.Attach(owner));
        }

        IAddress IClient.Address
        {
            get { return Address; }
        }

        protected override string[] FieldNames
        {
            get { return CalDB_PropertyNames.ClientNames; }
        }
    }
}
