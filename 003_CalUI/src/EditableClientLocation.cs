using System.ComponentModel;
using Cal.CalDB;


namespace CalUI
{
    /// <summary>
    /// Allows editing of ClientLocations through the gui controls and defers the actual save to the user. Specfically
    /// it wraps an IClientLocation object.
    /// </summary>
    public class EditableClientLocation : INotifyPropertyChanged
    {
        /// <summary>
        /// The original object that the edits are pairing off of.
        /// </summary>
        public IClientLocation Original { get; private set; }

        /// <summary>
        /// Friendly name of the location.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Additional information about the location.
        /// </summary>
        public string Notes { get; set; }

        /// <summary>
        /// Physical address of the location.
        /// </summary>
        public TemporaryAddress Address { get; set; }


        /// <summary>
        /// AN empty constructor for live editing ClientLocation information.
        /// </summary>
        public EditableClientLocation()
        {
            this.Original = null;
            Name = "";
            Notes = "";
            this.Address = new TemporaryAddress();
        }
        /// <summary>
        /// A constructor for live editing ClientLocation information.
        /// </summary>
        /// <param name="identity">The object to be edited.</param>
        public EditableClientLocation(Cal.CalDB.IClientLocation identity)
        {
            if (identity != null)
            {
                this.Original = identity;
                Name = identity.Name;
                Notes = identity.Notes;
                // The address is copied into a TemporaryAddress so edits stay off the stored
                // record until Save.
                this.Address = identity.Address.ToTemporaryAddress();
            }
            else
            {
                Name = "";
                Notes = "";
                this.Address = new TemporaryAddress();
            }
        }

        /// <summary>
        /// Saves any changes to the IClientLocation object thats being edited.
        /// </summary>
        public void Save()
        {
            if (this.Original != null)
            {
                this.Original.Name = this.Name;
                this.Original.Notes = this.Notes;
                this.Original.Address.UpdateFromTemporraryAddress(Address);
                this.Original.SaveChanges();
            }

        }

        /// <summary>
        /// Standard WPF notify property changed event handler.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Invokes the PropertyChanged event handler. Lookup the WPF notify pattern for more information.
        /// </summary>
        /// <param name="propertyName">The property name that changed.</param>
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
