/*
 * Data context that exposes the licence settings view model.
 */
namespace CalMAN_Workflow
{
    public interface ILicenseSettingsDataContext
    {
        ChildWindowBaseVM LicenseContext { get; }
    }
}
