using System.Collections.ObjectModel;

namespace Cal.CalDB
{
    /// <summary>
    /// A site of a client with its workstations.
    /// </summary>
    public interface IClientLocation
    {
        string Name { get; set; }
        IAddress Address { get; }
        string Notes { get; set; }
        ReadOnlyCollection<IWorkstation> Workstations { get; }
        IWorkstation SelectedWorkstation { get; set; }
        IWorkstation AddWorkstation(string name, string description);

        /// <summary>
        /// A workstation with its first display, at column 1, row 1.
        /// </summary>
        IWorkstation AddWorkstation(string name, string description, string manufacturer, string model, string serial, string notes);

        /// <summary>
        /// Removes the workstations made by default that no stored session used, but the
        /// selected one.
        /// </summary>
        bool TrimUnusedDefaultWorkstations();
        bool SaveChanges();
    }
}
