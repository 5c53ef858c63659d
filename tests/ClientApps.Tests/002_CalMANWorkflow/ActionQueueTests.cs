using System.Linq;
using Cal.CalIO;
using CalMAN_Workflow;
using Xunit;

namespace ClientApps.Tests.CalMAN_Workflow
{
    [Collection("CalMAN_Workflow")]
    public class ActionQueueTests
    {
        [Fact]
        public void AMeterActionIsDecodedAndRunThroughTheQueueOnTheSimulatedDevices()
        {
            TestAppContext app = TestAppContext.Shared;
            CalContext context = (CalContext)app.CurrentWorkflow.SelectedCategory.SelectedLayout.SelectedHistory.calContext;
            app.RunActions(context, "METER.READGRAYSCALE()");

            Assert.Empty(app.UIThread.Errors);
            MeasureDataPoint[] points = context.Data.GrayScaleData.Measurements.OrderBy(point => point.StimulusPercent).ToArray();
            Assert.True(points.Length > 1);
            Assert.All(points, point => Assert.True(point.IsSet));
            Assert.True(points.Last().Y > points.First().Y);
            Assert.Equal(RunType.Grayscale, app.CurrentRunType);
        }

        [Fact]
        public void AnUnknownAgentOrCommandDoesNotValidateAndRunsNothing()
        {
            TestAppContext app = TestAppContext.Shared;
            DecodedAppAction unknownAgent = new DecodedAppAction("PRINTER.PRINT(2, 3)", app, app.CurrentIOContext, null);
            DecodedAppAction noCommand = new DecodedAppAction("METER.", app, app.CurrentIOContext, null);

            Assert.Equal(ActionAgents.NOAGENT, unknownAgent.Agent);
            Assert.Equal(new[] { "2", "3" }, unknownAgent.Parameters);
            Assert.False(unknownAgent.Validate());
            Assert.False(noCommand.Validate());
        }
    }
}
