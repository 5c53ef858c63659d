/*
 * Child window for the preferences subtype that exposes an OptionsSettingsVM, built from its
 * context, as PrefsVM; restoring saved data falls through to the base window only, since no local
 * settings are kept.
 */
using System.Windows;
using Cal.CalIO;

namespace CalMAN_Workflow
{
    public class PreferencesWindow : ChildWindow, IPreferencesDataContext
    {
        public PreferencesWindow(ChildWindowBaseVM newContext, DataHistoryReportPageBase parent, ChildWindowSaved restoreData)
            : base(newContext, ChildWindowTypes.PREFERENCES, parent, restoreData, new ChartSubType[] { ChartSubType.PREFERENCES }, new RunType[0])
        {

            PrefsVM = new OptionsSettingsVM(newContext);
            RestoreChildWindow2(restoreData);
        }

        public OptionsSettingsVM PrefsVM { get; private set; }

        public override void RestoreChildWindow2(ChildWindowSaved restoreData)
        {
            base.RestoreChildWindow2(restoreData);
        }
    }
}
