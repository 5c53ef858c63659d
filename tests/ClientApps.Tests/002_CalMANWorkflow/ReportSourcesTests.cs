using Cal.CalDB;
using Cal.CalIO;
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

        [Fact]
        public void AClientsAddressFieldsReadThroughItsReportSource()
        {
            TestAppContext app = TestAppContext.Shared;
            IAddress address = app.ActiveCalibrationSession.Client.Address;
            string city = address.City;
            string zip = address.Zip;
            try
            {
                address.City = "Oslo";
                address.Zip = "0150";
                app.CurrentWorkflow.ReportsManager.ImportData();

                ICalDataSourceProvider client = (ICalDataSourceProvider)app.CurrentWorkflow.ReportsManager.ReportSessionData.Client;
                Assert.Contains("Address.City", client.PropertyNames);
                Assert.Equal("Oslo", client.GetPropertyValue("Address.City").ValueAsString);
                Assert.Equal("Oslo, 0150", client.GetPropertyValue("Address.CityStateZip").ValueAsString);
                Assert.Equal("", client.GetPropertyValue("Address.Nowhere").ValueAsString);
            }
            finally
            {
                address.City = city;
                address.Zip = zip;
                app.CurrentWorkflow.ReportsManager.ImportData();
            }
        }
    }
}
