using System.ComponentModel;
using Cal.CalDB;

namespace CalUI
{
    /// <summary>
    /// Allows editing of Clients through the gui controls and defers the actual save to the user. Specfically
    /// it wraps an IClient object.
    /// </summary>
    public class EditableClient : INotifyPropertyChanged
    {
        /// <summary>
        /// The original object that the edits are pairing off of.
        /// </summary>
        public IClient Original { get; private set; }

        /// <summary>
        /// Name of the client.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Additional information about the client.
        /// </summary>
        public string Notes { get; set; }

        /// <summary>
        /// E-mail address of the client.
        /// </summary>
        public string Email { get; set; }

        /// <summary>
        /// Physical address of the client.
        /// </summary>
        public TemporaryAddress Address { get; set; }

        /// <summary>
        /// An empty constructor for live editing Client information.
        /// </summary>
        public EditableClient()
        {
            this.Original = null;
            Name = "";
            Notes = "";
            Email = "";
            this.Address = new TemporaryAddress();
        }

        /// <summary>
        /// A constructor for live editing Client information.
        /// </summary>
        /// <param name="client">The object to be edited.</param>
        public EditableClient(IClient client)
            : this()
        {
            if (client != null)
            {
                this.Original = client;
                Name = client.Name;
                Notes = client.Notes;
                Email = client.Email;
                this.Address = client.Address.ToTemporaryAddress();
            }
        }

        /// <summary>
        /// Saves any changes to the IClient object thats being edited.
        /// </summary>
        public void Save()
        {
            if (this.Original != null)
            {
                this.Original.Name = this.Name;
                this.Original.Notes = this.Notes;
                this.Original.Email = this.Email;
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
