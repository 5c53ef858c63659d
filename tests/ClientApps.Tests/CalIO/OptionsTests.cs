using System.Reflection;
using Cal.CalIO;
using Xunit;

namespace ClientApps.Tests.CalIO
{
    public class OptionsTests
    {
        [Fact]
        public void ChildOptionsKeepWhatTheySetAndFollowTheParentOtherwise()
        {
            OptionsMaster workflow = new OptionsMaster("workflow");
            // layout owns only GamutLevel and history owns nothing. Setting GamutLevel on history
            // lands on layout, and workflow keeps 100.
            IOptionParent layout = workflow.GetChildOptions("layout", new[] { BaseOptions.GamutLevelProp }, new PropertyInfo[0]);
            IOptionParent history = layout.GetChildOptions("history", new PropertyInfo[0], new PropertyInfo[0]);

            history.GamutLevel = 50;
            Assert.Equal(50, layout.GamutLevel);
            Assert.Equal(100, workflow.GamutLevel);

            // A flag set on the root reaches the grandchild. Video levels raise the black level to
            // 16.
            workflow.IsVideoLevels = true;
            Assert.True(history.IsVideoLevels);
            Assert.Equal(16, history.BlackLevel);

            // layout's serialized data carries its GamutLevel of 50 into a fresh master.
            XML_Options_Data saved = layout.GetSerializedData();
            OptionsMaster restored = new OptionsMaster("restored");
            restored.RestoreSerializedData(saved);
            Assert.Equal(50, restored.GamutLevel);
        }
    }
}
