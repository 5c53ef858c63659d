using System.Linq;
using Cal.CalIO;
using CalMAN_Workflow;
using Xunit;

namespace ClientApps.Tests.CalMAN_Workflow
{
    [Collection("CalMAN_Workflow")]
    public class AutoCalTests
    {
        private static double GreyErrorAfter(TestAppContext app, CalContext context, string action)
        {
            app.RunActions(context, action, "METER.READGRAYSCALE()");
            return context.Data.GrayScaleData.Measurements.Average(point => point.dE2000);
        }

        [Fact]
        public void AGrayscaleAutoCalWithDefaultSettingsBringsTheGreysCloserToTarget()
        {
            TestAppContext app = TestAppContext.Shared;
            CalContext context = (CalContext)app.CurrentWorkflow.SelectedCategory.SelectedLayout.SelectedHistory.calContext;

            double before = GreyErrorAfter(app, context, "METER.NOACTION");
            double after = GreyErrorAfter(app, context, "DISPLAYACTION.SETALLGRAYSCALE(true, true)");

            Assert.Empty(app.UIThread.Errors);
            Assert.True(after < before, before + " -> " + after);
        }
    }
}
