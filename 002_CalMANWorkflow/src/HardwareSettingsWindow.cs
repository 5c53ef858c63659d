/*
 * Child window for meter, source and display settings and dark calibration, registered with four
 * chart subtypes. It keeps the window context for its view models and restores saved state; its
 * restore override passes straight to the base.
 */
using Cal.CalIO;
namespace CalMAN_Workflow {
    public class HardwareSettingsWindow : ChildWindow {
        public HardwareSettingsWindow(ChildWindowBaseVM newContext, DataHistoryReportPageBase parent, ChildWindowSaved restoreData)
            : base(newContext, ChildWindowTypes.HARDWARE_SETTINGS, parent, restoreData, new ChartSubType[] { ChartSubType.METERSETTINGS, ChartSubType.SOURCESETTINGS, ChartSubType.DISPLAYSETTINGS, ChartSubType.DARKCAL }, new RunType[0])
        {

            childContextForVMS = newContext;
            RestoreChildWindow2(restoreData);
        }

        public ChildWindowBaseVM childContextForVMS { get; private set; }
        public override void RestoreChildWindow2(ChildWindowSaved restoreData) {
            base.RestoreChildWindow2(restoreData);
        }

    }
}
