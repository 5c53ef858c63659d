namespace Cal.CalDB
{
    /// <summary>
    /// A display of a workstation; Col and Row place it in a wall of displays.
    /// </summary>
    public interface IDisplays
    {
        string Manufacturer { get; set; }
        string Model { get; set; }
        string Serial { get; set; }
        string Notes { get; set; }
        int Row { get; set; }
        int Col { get; set; }
        DisplayAuxData AuxData { get; }
        bool SaveChanges();
    }
}
