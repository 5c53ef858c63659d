using System.Drawing;

namespace Cal.CalDB
{
    /// <summary>
    /// The calibrating company as it appears on reports.
    /// </summary>
    public interface IIdentity
    {
        string Name { get; set; }
        IAddress Address { get; }
        string URL { get; set; }
        string Email { get; set; }
        string Notes { get; set; }
        Image Logo { get; set; }
        bool SaveChanges();
    }
}
