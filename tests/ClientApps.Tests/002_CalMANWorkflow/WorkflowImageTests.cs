using System.Drawing;
using System.IO;
using System.Xml.Serialization;
using CalMAN_Workflow;
using Xunit;

namespace ClientApps.Tests.CalMAN_Workflow
{
    [Collection("CalMAN_Workflow")]
    public class WorkflowImageTests
    {
        private static XML_WorkflowImage ThroughXml(XML_WorkflowImage saved)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(XML_WorkflowImage));
            StringWriter writer = new StringWriter();
            serializer.Serialize(writer, saved);
            return (XML_WorkflowImage)serializer.Deserialize(new StringReader(writer.ToString()));
        }

        [Fact]
        public void UserImagesKeepTheirPixelsAndBuiltInImagesResolveToTheNamedOnes()
        {
            UI_Provider.Provider = new TestUIProvider();
            NamedWorkflowImagesWithLoader named = new NamedWorkflowImagesWithLoader();
            named.InitializeImages();
            WorkflowImage logo = new WorkflowImage(WorkflowImageTypes.USER_DEFINED, "logo", "logo-1", TestUIProvider.Png(Color.Red, 3, 2));

            WorkflowImage restoredLogo = named.CreateWorkflowImage(ThroughXml(logo.GetSaveData()));
            WorkflowImage restoredStop = named.CreateWorkflowImage(ThroughXml(named.METER_STOP.GetSaveData()));

            Assert.Equal("logo-1", restoredLogo.UniqueID);
            Assert.Equal("logo", restoredLogo.Name);
            Bitmap pixels = new Bitmap(restoredLogo.CurrentFormsImage);
            Assert.Equal(3, pixels.Width);
            Assert.Equal(Color.Red.ToArgb(), pixels.GetPixel(2, 1).ToArgb());
            Assert.Same(named.METER_STOP, restoredStop);
        }
    }
}
