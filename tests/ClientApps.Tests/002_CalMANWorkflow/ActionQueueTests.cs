using System.Linq;
using System.Threading;
using Cal.CalIO;
using CalMAN_Workflow;
using Xunit;

namespace ClientApps.Tests.CalMAN_Workflow
{
    [Collection("CalMAN_Workflow")]
    public class ActionQueueTests
    {
        /// <summary>
        /// Runs a grey-ramp read through the action queue. Every point must be set, luminance must
        /// rise from the lowest to the highest stimulus, and the run type must become Grayscale.
        /// </summary>
        [Fact]
        public void AMeterActionIsDecodedAndRunThroughTheQueueOnTheSimulatedDevices()
        {
            TestAppContext app = TestAppContext.Shared;
            CalContext context = (CalContext)app.CurrentWorkflow.SelectedCategory.SelectedLayout.SelectedHistory.calContext;
            app.RunActions(context, "METER.READGRAYSCALE()");

            Assert.Empty(app.UIThread.Errors);
            // Sorting by stimulus makes First the darkest step and Last the brightest.
            MeasureDataPoint[] points = context.Data.GrayScaleData.Measurements.OrderBy(point => point.StimulusPercent).ToArray();
            Assert.True(points.Length > 1);
            Assert.All(points, point => Assert.True(point.IsSet));
            Assert.True(points.Last().Y > points.First().Y);
            Assert.Equal(RunType.Grayscale, app.CurrentRunType);
        }

        [Fact]
        public void AnActionQueuedBehindAFailingActionStillReportsItsCompletion()
        {
            TestAppContext app = TestAppContext.Shared;
            CalContext context = (CalContext)app.CurrentWorkflow.SelectedCategory.SelectedLayout.SelectedHistory.calContext;
            // The context is shared, so errors from earlier tests are counted. Only errors added
            // after this point are checked and later removed.
            int errors = app.UIThread.Errors.Count;
            using (ManualResetEvent done = new ManualResetEvent(false))
            {
                try
                {
                    // Both are queued before the worker can take the first, which fails for want
                    // of a context.
                    lock (AppActionQueue.Instance.SyncRoot)
                    {
                        // Both actions go in under SyncRoot, so the worker meets them in this
                        // order.
                        AppActionQueue.Instance.EnqueueSyncCommand(new DecodedAppAction("OPTIONS.SetUseMeasuredWhite", app, null, null));
                        AppActionQueue.Instance.EnqueueSyncCommand(new DecodedAppAction("METER.NOACTION", app, context, state => done.Set()));
                    }

                    // The second action's callback must still fire within 10 s, and the first
                    // action's failure must reach the error list.
                    Assert.True(done.WaitOne(10000));
                    Assert.True(SpinWait.SpinUntil(() => app.UIThread.Errors.Count > errors, 10000));
                }
                finally
                {
                    // Errors is filled from the UI thread, so its tail is removed under its lock.
                    // This returns the shared list to its earlier length, which the Assert.Empty
                    // checks in other tests rely on.
                    lock (app.UIThread.Errors)
                    {
                        app.UIThread.Errors.RemoveRange(errors, app.UIThread.Errors.Count - errors);
                    }
                }
            }
        }

        [Fact]
        public void AnUnknownAgentOrCommandDoesNotValidateAndRunsNothing()
        {
            TestAppContext app = TestAppContext.Shared;
            DecodedAppAction unknownAgent = new DecodedAppAction("PRINTER.PRINT(2, 3)", app, app.CurrentIOContext, null);
            // A known agent with an empty command.
            DecodedAppAction noCommand = new DecodedAppAction("METER.", app, app.CurrentIOContext, null);

            // An unknown agent still has its parameters split and trimmed: "PRINTER.PRINT(2, 3)"
            // gives "2" and "3".
            Assert.Equal(ActionAgents.NOAGENT, unknownAgent.Agent);
            Assert.Equal(new[] { "2", "3" }, unknownAgent.Parameters);
            Assert.False(unknownAgent.Validate());
            Assert.False(noCommand.Validate());
        }
    }
}
