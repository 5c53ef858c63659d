using System.IO;
using CalMAN_Workflow;
using Xunit;

namespace ClientApps.Tests.CalMAN_Workflow
{
    [Collection("CalMAN_Workflow")]
    public class SettingsTests
    {
        [Fact]
        public void SettingsStartFromDefaultsAndAreSavedOnEveryChangeAndReadBack()
        {
            TestAppContext app = TestAppContext.Shared;
            string path = Path.Combine(app.Folder, "Settings test.xml");

            AppSettings settings = AppSettings.GetSettings(path, app.ConfigManager, app.TheContextManager);
            Assert.Equal(AppWorkflowLoadModes.LoadLast, settings.UI_Preferences.WorkflowLoadMode);
            settings.UI_Preferences.LastWorkflowPath = "Grey.cwfx";
            settings.UI_Preferences.UI_OptionsSource.UseSoftwareCMF = false;
            settings.CloseSettings();
            settings.UI_Preferences.RightPanelPinned = true;

            AppSettings read = AppSettings.GetSettings(path, app.ConfigManager, app.TheContextManager);
            Assert.Equal("Grey.cwfx", read.UI_Preferences.LastWorkflowPath);
            Assert.False(read.UI_Preferences.UI_OptionsSource.UseSoftwareCMF);
            Assert.False(read.UI_Preferences.RightPanelPinned);
        }
    }
}
