using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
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

        private static string VersionAndDescriptionType(string path)
        {
            byte[] profile = File.ReadAllBytes(path);
            int entry = Enumerable.Range(0, profile[131]).Select(i => 132 + 12 * i).First(at => Encoding.ASCII.GetString(profile, at, 4) == "desc");
            int offset = (profile[entry + 4] << 24) | (profile[entry + 5] << 16) | (profile[entry + 6] << 8) | profile[entry + 7];
            return profile[8] + " " + Encoding.ASCII.GetString(profile, offset, 4);
        }

        [Fact]
        public void TheIccProfileIsOfTheVersionChosenInTheCreatorOrTheAutoCalStep()
        {
            TestAppContext app = TestAppContext.Shared;
            CalContext context = (CalContext)app.CurrentWorkflow.SelectedCategory.SelectedLayout.SelectedHistory.calContext;
            context.DisplayResponse.OutputPath = Path.Combine(app.Folder, "display");

            ICC_CreatorVM creator = new ICC_CreatorVM(app) { ICC_Ver = 2 };
            creator.StartICC_Measurements();
            Assert.True(SpinWait.SpinUntil(() => !creator.IsReadingICC, 60000));
            creator.Dispose();
            Assert.Equal("2 desc", VersionAndDescriptionType(app.Folder + "/display.icc"));

            CreateICC_Settings step = new CreateICC_Settings(context.DisplayResponse, context.Options) { ICC_Ver = ICC_Versions.V4 };
            ContextIOCommand command = (ContextIOCommand)step.GetCommand(app, context);
            IOManager.Instance.EnqueueSyncCommand(command);
            Assert.True(command.WaitHandle.WaitOne(60000));
            Assert.Equal("4 mluc", VersionAndDescriptionType(app.Folder + "/display.icc"));
        }
    }
}
