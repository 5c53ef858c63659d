using System.Drawing;
using Cal.CalDB;

namespace CalUI
{
    /// <summary>
    /// Allows editing of Identities (the calibrating company) through the gui controls and defers the actual
    /// save to the user. Specfically it wraps an IIdentity object.
    /// </summary>
    public class EditableIdentity : EditableContact
    {
        /// <summary>
        /// The original object that the edits are pairing off of.
        /// </summary>
        public IIdentity Original { get; private set; }

        /// <summary>
        /// Web address of the identity.
        /// </summary>
        public string URL { get; set; }

        /// <summary>
        /// Logo of the identity.
        /// </summary>
        public Image Logo { get; set; }

        /// <summary>
        /// Physical address of the identity.
        /// </summary>
        public TemporaryAddress Address { get; set; }

        /// <summary>
        /// An empty constructor for live editing Identity information.
        /// </summary>
        public EditableIdentity()
        {
            URL = "";
            Address = new TemporaryAddress();
        }

        /// <summary>
        /// A constructor for live editing Identity information.
        /// </summary>
        /// <param name="identity">The object to be edited.</param>
        public EditableIdentity(IIdentity identity)
            : base(identity == null ? "" : identity.Name, identity == null ? "" : identity.Notes, identity == null ? "" : identity.Email)
        {
            Original = identity;
            URL = identity == null ? "" : identity.URL;
            Logo = identity == null ? null : identity.Logo;
            Address = identity == null ? new TemporaryAddress() : identity.Address.ToTemporaryAddress();
        }

        /// <summary>
        /// Saves any changes to the IIdentity object thats being edited.
        /// </summary>
        public void Save()
        {
            if (Original != null)
            {
                Original.Name = Name;
                Original.Notes = Notes;
                Original.Email = Email;
                Original.URL = URL;
                Original.Logo = Logo;
                Original.Address.UpdateFromTemporraryAddress(Address);
                Original.SaveChanges();
            }
        }
    }
}
