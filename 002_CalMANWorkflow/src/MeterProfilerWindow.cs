/*
 * Child window for the meter profile editor. It builds its view model from the application context
 * and restores saved window state, and it disposes the view model after the base window's managed
 * cleanup.
 */
using System.Windows.Controls;
using CalAppPlatform;
using Cal.CalIO;
namespace CalMAN_Workflow {
    public class MeterProfilerWindow : ChildWindow, IMeterProfilerDataContext {
        public MeterProfilerWindow(ChildWindowBaseVM newContext, DataHistoryReportPageBase parent, ChildWindowSaved restoreData)
            : base(newContext, ChildWindowTypes.METER_PROFILER, parent, restoreData, new ChartSubType[] { ChartSubType.PROFILE_EDITOR }, new RunType[0])
        {

            ProfilerVM = new MeterProfilerVM(newContext.TheAppContext);
            RestoreChildWindow2(restoreData);
        }

        public MeterProfilerVM ProfilerVM { get; private set; }

        protected override void DisposeManaged() {
            base.DisposeManaged();
            ProfilerVM.Dispose();
        }
    }
}
