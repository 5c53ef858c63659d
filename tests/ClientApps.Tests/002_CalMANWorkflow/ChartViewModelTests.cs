using System.Linq;
using Cal.CalIO;
using CalMAN_Workflow;
using Xunit;

namespace ClientApps.Tests.CalMAN_Workflow
{
    [Collection("CalMAN_Workflow")]
    public class ChartViewModelTests
    {
        [Fact]
        public void ALuminanceChartTakesTheMeasuredAndTargetPointsOfItsRun()
        {
            TestAppContext app = TestAppContext.Shared;
            DataHistoryReportPageBase history = app.CurrentWorkflow.SelectedCategory.SelectedLayout.SelectedHistory;
            CalContext context = (CalContext)history.calContext;
            app.RunActions(context, "METER.READGRAYSCALE()");

            LuminanceWindow window = (LuminanceWindow)history.AddNewChart(new ChildWindowSaved() { ItemType = ChildWindowTypes.LUMINANCE }, true);
            double measuredMin, measuredMax, targetMin, targetMax, min, max;

            Assert.Equal("ChildCalContext.Data.GrayScaleData.Measurements", window.LineChartVM.MeasuredBindings.Single().DataPath);
            Assert.True(window.CurrentChartVM.GetMeasuredMinMax_(out measuredMin, out measuredMax, true));
            Assert.True(window.CurrentChartVM.GetTargetMinMax_(out targetMin, out targetMax));
            window.CurrentChartVM.GetDependentMinMax(out min, out max, true);
            Assert.True(measuredMax > measuredMin);
            Assert.Equal(System.Math.Min(measuredMin, targetMin), min);
            Assert.Equal(System.Math.Max(measuredMax, targetMax), max);

            BrightnessWindow brightness = (BrightnessWindow)history.AddNewChart(new ChildWindowSaved() { ItemType = ChildWindowTypes.BRIGHTNESS }, true);
            Assert.Equal("Yn", brightness.LineChartVM.MeasuredBindings.Single().DependentPath);
        }

        [Fact]
        public void ACieBackgroundWithoutAMeasuredGamutKeepsTheColoursOfTheLocus()
        {
            System.Drawing.Bitmap background = (System.Drawing.Bitmap)GamutBounds.GetCIEBackground(CIEtypes_3D.xy, 100, 0m, 0.8m, 0m, 0.8m);
            System.Drawing.Color white = background.GetPixel(39, background.Height - 42);
            Assert.True(white.R > 200 && white.G > 200 && white.B > 200, white.ToString());
        }
    }
}
