using System.Collections.ObjectModel;

namespace Cal.CalDB
{
    /// <summary>
    /// A place at a client site with the displays calibrated there and their shared targets.
    /// </summary>
    public interface IWorkstation
    {
        string Name { get; set; }
        string Description { get; set; }
        ReadOnlyCollection<IDisplays> Displays { get; }
        IDisplays SelectedDisplay { get; set; }
        IDisplays AddDisplay(string manufacturer, string model, string serial, string notes, int col, int row);
        WorkstationAuxData AuxData { get; }
        bool SaveChanges();
    }
}
