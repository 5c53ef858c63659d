using System;
using System.IO;
using System.Xml;
using Cal.CalIO;
using CalUI;
using Xunit;

namespace ClientApps.Tests.CalUI
{
    [Collection("CalMAN_Workflow")]
    public class StartResourcesTests
    {
        /// <summary>
        /// The splash's order: the strings first (the localizer has only them), the brand file,
        /// then the error and data-name files, after which every lookup answers.
        /// </summary>
        [Fact]
        public void StartLoadsStringsThenBrandThenErrorsAndDataNames()
        {
            string folder = Path.Combine(Path.GetTempPath(), "start-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Localizer saved = Localizer.LocalizerObj;
            try
            {
                string dataNames = Path.Combine(folder, "DataNames.ccfx");
                File.WriteAllText(dataNames, "<DataNames><Data Key=\"Y\" Name=\"Luminance\"/></DataNames>");
                Util.navLocalization = Navigator("<Strings INIT_UI=\"Building\"/>");
                Localizer.LocalizerObj = Util.GetLocalizerObj();
                Util.navBrandInfo = Navigator("<Brand><Config ApplicationName=\"Cal\" VersionURL=\"\"/><Images Icon=\"Images\\Icon.png\"/></Brand>");
                Assert.Equal("CanvasWidth", Localizer.GetBrandKey("CanvasWidth"));
                Assert.Equal("Cal", Util.GetBrandKey("ApplicationName"));
                Assert.Equal("", Util.GetBrandKey("VersionURL"));
                Assert.Equal("Images\\Icon.png", Util.GetIconPath());

                Util.navError = Navigator("<Errors><Error Code=\"17\" Description=\"Dark reading failed\"/></Errors>");
                Util.LoadDataNameFile(dataNames, null);

                Assert.Equal("Building", Util.LOC("INIT_UI"));
                Assert.Equal("Cal", Localizer.GetBrandKey("ApplicationName"));
                Assert.Equal("Dark reading failed", Util.GetErrorDescription(17));
                Assert.Equal("Luminance", Localizer.GetDataDisplayName("Y"));
            }
            finally
            {
                Localizer.LocalizerObj = saved;
                Directory.Delete(folder, true);
            }
        }

        private static System.Xml.XPath.XPathNavigator Navigator(string xml)
        {
            XmlDocument document = new XmlDocument();
            document.LoadXml(xml);
            return document.CreateNavigator();
        }
    }
}
