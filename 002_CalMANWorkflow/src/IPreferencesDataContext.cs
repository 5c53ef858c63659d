/*
 * Data context that exposes the preferences view model.
 */
namespace CalMAN_Workflow
{
    public interface IPreferencesDataContext
    {
        OptionsSettingsVM PrefsVM { get; }
    }
}
