using System.Drawing;
using Cal.CalDB;

namespace CalUI
{
    /// <summary>
    /// Allows editing of Calibrators through the gui controls and defers the actual save to the user.
    /// Specfically it wraps an ICalibrator object.
    /// </summary>
    public class EditableCalibrator : EditableContact
    {
        /// <summary>
        /// The original object that the edits are pairing off of.
        /// </summary>
        public ICalibrator Original { get; private set; }

        /// <summary>
        /// Phone number of the calibrator.
        /// </summary>
        public string Phone { get; set; }

        /// <summary>
        /// Logo of the calibrator.
        /// </summary>
        public Image Logo { get; set; }

        /// <summary>
        /// An empty constructor for live editing Calibrator information.
        /// </summary>
        public EditableCalibrator()
        {
            Phone = "";
        }

        /// <summary>
        /// A constructor for live editing Calibrator information.
        /// </summary>
        /// <param name="calibrator">The object to be edited.</param>
        public EditableCalibrator(ICalibrator calibrator)
            : base(calibrator == null ? "" : calibrator.Name, calibrator == null ? "" : calibrator.Notes, calibrator == null ? "" : calibrator.Email)
        {
            Original = calibrator;
            Phone = calibrator == null ? "" : calibrator.Phone;
            Logo = calibrator == null ? null : calibrator.Logo;
        }

        /// <summary>
        /// Saves any changes to the ICalibrator object thats being edited.
        /// </summary>
        public void Save()
        {
            if (Original != null)
            {
                Original.Name = Name;
                Original.Notes = Notes;
                Original.Email = Email;
                Original.Phone = Phone;
                Original.Logo = Logo;
                Original.SaveChanges();
            }
        }
    }
}
