using Cal.CalIO;
namespace CalMAN_Workflow
{
    /// <summary>
    /// Child window that exposes LicenseContext to the license settings view.
    /// </summary>
    public class LicenseSettingsWindow:ChildWindow,ILicenseSettingsDataContext{
        public ChildWindowBaseVM LicenseContext { get; private set; }
    }
}
