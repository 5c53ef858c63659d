using System.ComponentModel;

namespace CalUI
{
    /// <summary>
    /// The name, notes and e-mail that the editable client, identity and calibrator have in common; the
    /// edits stay here until the user saves them.
    /// </summary>
    public abstract class EditableContact : INotifyPropertyChanged
    {
        protected EditableContact()
        {
            Name = "";
            Notes = "";
            Email = "";
        }

        protected EditableContact(string name, string notes, string email)
        {
            Name = name;
            Notes = notes;
            Email = email;
        }

        /// <summary>
        /// Name of the contact.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Additional information about the contact.
        /// </summary>
        public string Notes { get; set; }

        /// <summary>
        /// E-mail address of the contact.
        /// </summary>
        public string Email { get; set; }

        /// <summary>
        /// Standard WPF notify property changed event handler.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
