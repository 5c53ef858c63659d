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
        /// <summary>
        /// Runs the action, then reads the grey ramp again and returns the mean dE2000 of that
        /// read. With METER.NOACTION this gives the baseline before any calibration.
        /// </summary>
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

        /// <summary>
        /// Reads the ICC tag table, which starts at byte 132 with 12-byte entries: a 4-byte
        /// signature, a 4-byte big-endian offset and a 4-byte size. Only the low byte of the tag
        /// count (byte 131) is read, so this holds for fewer than 256 tags. For example, the third
        /// entry sits at 132 + 24 = 156 and its offset at bytes 160 to 163. First throws if the tag
        /// is absent.
        /// </summary>
        private static int TagOffset(byte[] profile, string signature)
        {
            int entry = Enumerable.Range(0, profile[131]).Select(i => 132 + 12 * i).First(at => Encoding.ASCII.GetString(profile, at, 4) == signature);
            return (profile[entry + 4] << 24) | (profile[entry + 5] << 16) | (profile[entry + 6] << 8) | profile[entry + 7];
        }

        private static string VersionAndDescriptionType(byte[] profile)
        {
            // Byte 8 is the profile's major version. The first 4 bytes at a tag's offset are its
            // type signature, "desc" in version 2 and "mluc" in version 4.
            return profile[8] + " " + Encoding.ASCII.GetString(profile, TagOffset(profile, "desc"), 4);
        }

        [Fact]
        public void TheIccProfileIsOfTheVersionChosenInTheCreatorOrTheAutoCalStep()
        {
            TestAppContext app = TestAppContext.Shared;
            CalContext context = (CalContext)app.CurrentWorkflow.SelectedCategory.SelectedLayout.SelectedHistory.calContext;
            // The profile is written as display.icc in app.Folder, which is where the reads below
            // look.
            context.DisplayResponse.OutputPath = Path.Combine(app.Folder, "display");

            ICC_CreatorVM creator = new ICC_CreatorVM(app) { ICC_Ver = 2 };
            creator.StartICC_Measurements();
            Assert.True(SpinWait.SpinUntil(() => !creator.IsReadingICC, 60000));
            creator.Dispose();
            Assert.Equal("2 desc", VersionAndDescriptionType(File.ReadAllBytes(app.Folder + "/display.icc")));

            context.Options.UI_Options.ICC_Version = ICC_Versions.V4;
            app.RunActions(context, "DISPLAYACTION.RESET_ICC", "DISPLAYACTION.CREATE_ICC(true, true)");
            byte[] profile = File.ReadAllBytes(app.Folder + "/display.icc");
            Assert.Equal("4 mluc", VersionAndDescriptionType(profile));
            // Adding 8 skips the tag's type signature and its 4 reserved bytes. The next 12 bytes
            // are the white point's X, Y and Z numbers.
            int whitePoint = TagOffset(profile, "wtpt") + 8;
            Assert.Equal(new byte[] { 0, 0, 0xF6, 0xD6, 0, 1, 0, 0, 0, 0, 0xD3, 0x2D }, profile.Skip(whitePoint).Take(12));
            // In a version 4 profile the adaptation matrix must use the sf32 type.
            Assert.Equal("sf32", Encoding.ASCII.GetString(profile, TagOffset(profile, "chad"), 4));
        }
    }
}
