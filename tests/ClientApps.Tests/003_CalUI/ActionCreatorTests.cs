using CalMAN_Workflow;
using CalUI;
using Xunit;

namespace ClientApps.Tests.CalUI
{
    public class ActionCreatorTests
    {
        /// <summary>
        /// Every command the action creator offers ("AGENT.COMMAND") is one the action queue decodes to
        /// the same agent and command.
        /// </summary>
        [Fact]
        public void EveryOfferedCommandDecodesToItsAgentAndCommand()
        {
            foreach (ActionableObject agent in ActionableObject.GetActions())
            {
                Assert.NotEmpty(agent.ObjectActions);
                foreach (aoAction action in agent.ObjectActions)
                {
                    DecodedAppAction decoded = new DecodedAppAction(agent.Command + "." + action.Command, null, null, null);
                    Assert.True(decoded.Validate(), agent.Command + "." + action.Command);
                    Assert.Equal(agent.Command, decoded.Agent.ToString());
                    Assert.Equal(action.Command, decoded.Command);
                }
            }
        }
    }
}
