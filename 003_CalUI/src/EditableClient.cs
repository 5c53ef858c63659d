using Cal.CalDB;

namespace CalUI
{
    /// <summary>
    /// Allows editing of Clients through the gui controls and defers the actual save to the user. Specfically
    /// it wraps an IClient object.
    /// </summary>
    public class EditableClient : EditableContact
    {
        /// <summary>
        /// The original object that the edits are pairing off of.
        /// </summary>
        public IClient Original { get; private set; }

        /// <summary>
        /// Physical address of the client.
        /// </summary>
        public TemporaryAddress Address { get; set; }

        /// <summary>
        /// An empty constructor for live editing Client information.
        /// </summary>
        public EditableClient()
        {
            this.Address = new TemporaryAddress();
        }

        /// <summary>
        /// A constructor for live editing Client information.
        /// </summary>
        /// <param name="client">The object to be edited.</param>
        public EditableClient(IClient client)
            : base(client == null ? "" : client.Name, client == null ? "" : client.Notes, client == null ? "" : client.Email)
        {
            this.Original = client;
            this.Address = client == null ? new TemporaryAddress() : client.Address.ToTemporaryAddress();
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
    }
}
