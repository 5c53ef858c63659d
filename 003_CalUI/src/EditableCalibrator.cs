using System.ComponentModel;
using Cal.CalDB;

namespace CalUI
{
    /// <summary>
    /// Allows editing of Calibrators through the gui controls and defers the actual save to the user. Specfically
    /// it wraps an ICalibrator object.
    /// </summary>
    public class EditableCalibrator : INotifyPropertyChanged
    {
        /// <summary>
        /// The original object that the edits are pairing off of.
        /// </summary>
        public ICalibrator Original { get; private set; }

        /// <summary>
        /// Name of the calibrator.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Additional information about the calibrator.
        /// </summary>
        public string Notes { get; set; }

        /// <summary>
        /// E-mail address of the calibrator.
        /// </summary>
        public string Email { get; set; }

        /// <summary>
        /// Phone number of the calibrator.
        /// </summary>
        public string Phone { get; set; }

        /// <summary>
        /// Logo of the calibrator.
        /// </summary>
        public System.Drawing.Image Logo { get; set; }

        /// <summary>
        /// An empty constructor for live editing Calibrator information.
        /// </summary>
        public EditableCalibrator()
        {
            this.Original = null;
            Name = "";
            Notes = "";
            Email = "";
            Phone = "";
            Logo = null;
        }

        /// <summary>
        /// A constructor for live editing Calibrator information.
        /// </summary>
        /// <param name="calibrator">The object to be edited.</param>
        public EditableCalibrator(ICalibrator calibrator)
            : this()
        {
            if (calibrator != null)
            {
                this.Original = calibrator;
                Name = calibrator.Name;
                Notes = calibrator.Notes;
                Email = calibrator.Email;
                Phone = calibrator.Phone;
                Logo = calibrator.Logo;
            }
        }

        /// <summary>
        /// Saves any changes to the ICalibrator object thats being edited.
        /// </summary>
        public void Save()
        {
            if (this.Original != null)
            {
                this.Original.Name = this.Name;
                this.Original.Notes = this.Notes;
                this.Original.Email = this.Email;
                this.Original.Phone = this.Phone;
                this.Original.Logo = this.Logo;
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
