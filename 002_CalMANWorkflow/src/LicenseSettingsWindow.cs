/*
 * Child window for license settings that exposes its window context as LicenseContext and then
 * restores saved window state.
 */
using Cal.CalIO;
namespace CalMAN_Workflow
{
    public class LicenseSettingsWindow:ChildWindow,ILicenseSettingsDataContext{
        public LicenseSettingsWindow(ChildWindowBaseVM newContext, DataHistoryReportPageBase parent, ChildWindowSaved restoreData)
            : base(newContext, ChildWindowTypes.LICENSING, parent, restoreData, new ChartSubType[] { ChartSubType.LICENSE }, new RunType[0])
        {

            LicenseContext = newContext;
            RestoreChildWindow2(restoreData);
        }

        public ChildWindowBaseVM LicenseContext { get; private set; }
    }
}
