using CalMAN_Workflow;
using Xunit;

namespace ClientApps.Tests.CalMAN_Workflow
{
    [Collection("CalMAN_Workflow")]
    public class ReportSourcesTests
    {
        [Fact]
        public void TheSessionIsCopiedIntoTheReportSourcesAndBackFromTheirSavedForm()
        {
            TestAppContext app = TestAppContext.Shared;
            Workflow workflow = app.CurrentWorkflow;
            app.ActiveCalibrationSession.Name = "Bench check";
            app.ActiveCalibrationSession.Client.Name = "Acme";
            app.ActiveCalibrationSession.PostNotes = "white at 100";

            workflow.ReportsManager.ImportData();
            app.ActiveCalibrationSession.Client.Name = "Later";
            ReportSourcesManager restored = new ReportSourcesManager(workflow, app, workflow.ReportsManager.GetSaveData(WorkflowSaveRestoreTypes.WorkflowAndData), WorkflowSaveRestoreTypes.WorkflowAndData);

            Assert.Equal("Bench check", restored.ReportSessionData.Name);
            Assert.Equal("Acme", restored.ReportSessionData.Client.Name);
            Assert.Equal("white at 100", restored.ReportSessionData.PostNotes);
            Assert.Equal(workflow.ReportsManager.AvailableReportSources.Count, restored.AvailableReportSources.Count);
        }
    }
}
