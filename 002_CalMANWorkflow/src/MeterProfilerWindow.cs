using System.Windows.Controls;
using CalAppPlatform;
using Cal.CalIO;
using CalMAN_Workflow.Resources;
namespace CalMAN_Workflow {
    /// <summary>
    /// Exposes ProfilerVM to the profiler view. It is disposed after the base window's managed
    /// cleanup.
    /// </summary>
    public class MeterProfilerWindow : ChildWindow, IMeterProfilerDataContext {
        public MeterProfilerVM ProfilerVM { get; private set; }

        protected override void DisposeManaged() {
            base.DisposeManaged();
            ProfilerVM.Dispose();
        }
    }
}
