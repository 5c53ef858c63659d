using System.ComponentModel;
using Cal.CalDB;

namespace CalUI
{
    /// <summary>
    /// Allows editing of Identities through the gui controls and defers the actual save to the user. Specfically
    /// it wraps an IIdentity object.
    /// </summary>
    public class EditableIdentity : INotifyPropertyChanged
    {
        /// <summary>
        /// The original object that the edits are pairing off of.
        /// </summary>
        public IIdentity Original { get; private set; }

        /// <summary>
        /// Name of the identity (the calibrating company).
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Additional information about the identity.
        /// </summary>
        public string Notes { get; set; }

        /// <summary>
        /// E-mail address of the identity.
        /// </summary>
        public string Email { get; set; }

        /// <summary>
        /// Web address of the identity.
        /// </summary>
        public string URL { get; set; }

        /// <summary>
        /// Logo of the identity.
        /// </summary>
        public System.Drawing.Image Logo { get; set; }

        /// <summary>
        /// Physical address of the identity.
        /// </summary>
        public TemporaryAddress Address { get; set; }

        /// <summary>
        /// An empty constructor for live editing Identity information.
        /// </summary>
        public EditableIdentity()
        {
            this.Original = null;
            Name = "";
            Notes = "";
            Email = "";
            URL = "";
            Logo = null;
            this.Address = new TemporaryAddress();
        }

        /// <summary>
        /// A constructor for live editing Identity information.
        /// </summary>
        /// <param name="identity">The object to be edited.</param>
        public EditableIdentity(IIdentity identity)
            : this()
        {
            if (identity != null)
            {
                this.Original = identity;
                Name = identity.Name;
                Notes = identity.Notes;
                Email = identity.Email;
                URL = identity.URL;
                Logo = identity.Logo;
                this.Address = identity.Address.ToTemporaryAddress();
            }
        }

        /// <summary>
        /// Saves any changes to the IIdentity object thats being edited.
        /// </summary>
        public void Save()
        {
            if (this.Original != null)
            {
                this.Original.Name = this.Name;
                this.Original.Notes = this.Notes;
                this.Original.Email = this.Email;
                this.Original.URL = this.URL;
                this.Original.Logo = this.Logo;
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
