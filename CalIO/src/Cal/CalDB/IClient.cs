using System.Collections.ObjectModel;

namespace Cal.CalDB
{
    /// <summary>
    /// A customer with its sites.
    /// </summary>
    public interface IClient
    {
        string Name { get; set; }
        IAddress Address { get; }
        string Notes { get; set; }
        string Email { get; set; }
        ReadOnlyCollection<IClientLocation> Locations { get; }
        /// <summary>
        /// In Client_XML, setting a site that is not in Locations clears the selection.
        /// </summary>
        IClientLocation SelectedLocation { get; set; }
        /// <summary>
        /// A null address leaves the new site with an empty one.
        /// </summary>
        IClientLocation AddLocation(string name, string notes, TemporaryAddress address);
        bool SaveChanges();
    }
}
