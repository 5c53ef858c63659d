using System.Linq;
using Cal.CalIO;
using CalMAN_Workflow;
using Xunit;

namespace ClientApps.Tests.CalMAN_Workflow
{
    [Collection("CalMAN_Workflow")]
    public class DataExportTests
    {
        /// <summary>
        /// The export writes its file behind a save dialog, which needs a display; the tool is
        /// followed up to it: its last settings and the data sets it would write.
        /// </summary>
        [Fact]
        public void TheExportToolTakesItsLastSettingsAndTheCheckedRunsData()
        {
            TestAppContext app = TestAppContext.Shared;
            DataHistory history = (DataHistory)app.CurrentWorkflow.LayoutCategories[0].Layouts[1].SelectedHistory;
            CalContext context = (CalContext)history.calContext;
            app.CurrentAppSettings.UI_Preferences.DataExport = new XML_DataExportSettings()
            {
                CurrentExportFormat = DataExportFormat.CSV,
                Delimeter = CSV_DelimeterOptions.SemiColon,
                SelectedDataTypes = new[] { RunType.Greyscale }
            };

            app.SetRunType(RunType.Grayscale);
            DataExportToolVM tool = new DataExportToolVM(app, history);

            Assert.Equal(CSV_DelimeterOptions.SemiColon, tool.Delimeter);
            Assert.Equal(new[] { RunType.Greyscale }, tool.AvailableRunTypes.Where(box => box.IsChecked).Select(box => box.RunType).ToArray());
            Assert.Same(CalData.GetDataSets(context.Data, RunType.Greyscale), tool.GetSelectedDataSets(history).Single());
        }
    }
}
