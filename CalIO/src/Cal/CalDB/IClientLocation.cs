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
        bool SaveChanges();
    }
}
