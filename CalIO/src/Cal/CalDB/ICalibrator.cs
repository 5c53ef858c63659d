using System.Drawing;

namespace Cal.CalDB
{
    /// <summary>
    /// The technician who runs a session.
    /// </summary>
    public interface ICalibrator
    {
        string Name { get; set; }
        string Email { get; set; }
        string Phone { get; set; }
        string Notes { get; set; }
        Image Logo { get; set; }
        bool SaveChanges();
    }
}
