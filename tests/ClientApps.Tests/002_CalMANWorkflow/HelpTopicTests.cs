using System.IO;
using System.Linq;
using CalMAN_Workflow;
using Xunit;

namespace ClientApps.Tests.CalMAN_Workflow
{
    public class HelpTopicTests
    {
        [Fact]
        public void TopicsAreReadFromTheDefinesOfTheHelpFile()
        {
            string path = Path.GetTempFileName();
            try
            {
                // The line separated by a space and the comment line are both expected to be
                // skipped. Underscores become spaces in the shown names.
                File.WriteAllText(path, "// help topics\n#define HELP_GAMMA\t12\n#define HELP_SPACED 13\n#define HELP_CIE\t14\n");

                HelpTopic[] topics = HelpTopic.GetHelpTopics(path);

                Assert.Equal(new[] { "HELP GAMMA - 12", "HELP CIE - 14" }, topics.Select(topic => topic.ToString()));
                // A missing file gives an empty array.
                Assert.Empty(HelpTopic.GetHelpTopics(path + ".missing"));
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
