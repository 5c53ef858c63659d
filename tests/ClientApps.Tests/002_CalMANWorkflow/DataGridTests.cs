using System.Data;
using System.Linq;
using Cal.CalIO;
using CalMAN_Workflow;
using Xunit;

namespace ClientApps.Tests.CalMAN_Workflow
{
    [Collection("CalMAN_Workflow")]
    public class DataGridTests
    {
        [Fact]
        public void AGreyRampReadShowsItsReadingsInTheDataGrid()
        {
            TestAppContext app = TestAppContext.Shared;
            DataHistoryReportPageBase history = app.CurrentWorkflow.SelectedCategory.SelectedLayout.SelectedHistory;
            CalContext context = (CalContext)history.calContext;
            app.SetRunType(RunType.Grayscale);
            // The data is cleared first, so the grid holds only this read's points.
            app.RunActions(context, "DATASET.Clear");
            // The grid exists before the read, so it has to pick up measurements as they arrive.
            DatagridWindow window = (DatagridWindow)history.AddNewChart(new ChildWindowSaved() { ItemType = ChildWindowTypes.DATAGRID }, true);
            app.RunActions(context, "METER.READGRAYSCALE()");

            DataTable table = window.DataGridProp.TableManager.PivotTable;
            MeasureCollection greys = context.Data.GrayScaleData.Measurements;
            Assert.Equal(11, greys.Count(point => point.IsSet));
            // The first two columns of each pivot row are skipped. The rest are the readings with
            // two decimals, one per grey step, in order.
            Assert.Equal(greys.Select(point => point.Y.ToString("F2")), table.Rows.Find("Y").ItemArray.Skip(2));
            Assert.Equal(greys.Select(point => point.Yn.ToString("F2")), table.Rows.Find("Yn").ItemArray.Skip(2));
        }
    }
}
