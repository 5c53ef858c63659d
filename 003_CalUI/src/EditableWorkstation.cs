using System.ComponentModel;
using Cal.CalDB;

namespace CalUI
{
    /// <summary>
    /// Allows editing of an IWorkstation in the calibration db gui controls. A workstation is a display for which profiles
    /// are created. So its a less robust 'display' object than IDisplays.
    /// </summary>
    public class EditableWorkstation : INotifyPropertyChanged
    {
        /// <summary>
        /// The original object that the edits are pairing off of.
        /// </summary>
        public IWorkstation Original { get; private set; }

        /// <summary>
        /// Friendly name of the workstation.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Description of the WS.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Inlined editable display object. Temporarily exposes the existing properties.
        /// </summary>
        public EditableDisplay SelectedDisplay { get; private set; }

        /// <summary>
        /// Constructor for the EditableWorkstation class.
        /// </summary>
        public EditableWorkstation()
        {
            this.Original = null;
            Name = "";
            Description = "";
            SelectedDisplay = new EditableDisplay();
        }
        /// <summary>
        /// Constructor for the EditableWorkstation class. Makes copies of the original IWorkstation passed in.
        /// </summary>
        /// <param name="workstation">The IWorkstation object to base the properties of this EditableWorkstation on.</param>
        public EditableWorkstation(Cal.CalDB.IWorkstation workstation):this()
        {
            if (workstation != null)
            {
                this.Original = workstation;
                Name = workstation.Name;
                Description = workstation.Description;
                // Wraps the workstation's currently selected display only; other displays are not
                // editable through this object.
                SelectedDisplay = new EditableDisplay(workstation.SelectedDisplay);
            }
        }

        /// <summary>
        /// Saves any changes to the IWorkstation object thats being edited, and to its selected display.
        /// </summary>
        public void Save()
        {
            if (this.Original != null)
            {
                this.Original.Name = this.Name;
                this.Original.Description = this.Description;
                this.SelectedDisplay.Save();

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
