using Cal.CalIO;
using CalMAN_Workflow;
using Xunit;

namespace ClientApps.Tests.CalMAN_Workflow
{
    [Collection("CalMAN_Workflow")]
    public class LicenceCheckTests
    {
        [Fact]
        public void TheAppsLicenceCheckRefusesWithoutALicence()
        {
            TestAppContext app = TestAppContext.Shared;
            // Messages is shared, so it is cleared to leave the expected message as the only one.
            app.Messages.Clear();
            LicenseController controller = new LicenseController();

            Assert.Throws<InvalidLicenseException>(() => controller.ReadCatFileXML(app.ConfigManager.LoaderFileInfo.FeaturesXmlPath));
            Assert.Throws<InvalidLicenseException>(() => new ApplicationLicensing(TestLicensing.FeaturesXml, controller));
            Assert.Equal(new[] { "LICENSE_CORRUPT" }, app.Messages);
        }
    }
}
