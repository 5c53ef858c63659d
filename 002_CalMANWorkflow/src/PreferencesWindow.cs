using UIComponents;
using System.Windows;

namespace CalMAN_Workflow
{
    /// <summary>
    /// Panel that exposes the preference settings view model as its data context.
    /// </summary>
    public class PreferencesWindow : ChildWindow, IPreferencesDataContext
    {
        public OptionsSettingsVM PrefsVM { get; private set; }

        public override void RestoreChildWindow2(ChildWindowSaved restoreData)
        {
            base.RestoreChildWindow2(restoreData);
        }
    }
}
