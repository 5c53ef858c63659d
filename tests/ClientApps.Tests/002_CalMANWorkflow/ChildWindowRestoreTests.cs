using System;
using System.Linq;
using CalMAN_Workflow;
using Xunit;

namespace ClientApps.Tests.CalMAN_Workflow
{
    [Collection("CalMAN_Workflow")]
    public class ChildWindowRestoreTests
    {
        [Fact]
        public void EveryWindowTheFactoryBuildsComesBackFromItsSavedFormAsTheSameWindow()
        {
            TestAppContext app = TestAppContext.Shared;
            DataHistoryReportPageBase history = app.CurrentWorkflow.SelectedCategory.SelectedLayout.SelectedHistory;
            foreach (ChildWindowTypes type in Enum.GetValues(typeof(ChildWindowTypes)).Cast<ChildWindowTypes>())
            {
                ChildWindowSaved defaults = new ChildWindowSaved() { ItemType = type };
                // Every type is given the GS data provider, so types that need one can be built.
                // Types the factory does not build come back null and are skipped.
                defaults.Properties.Add(new ChildWindowSavedProperty("DataProvider", "GS"));
                ChildWindow window = ChildWindowFactory.RestoreChildWindowSaved(defaults, history, app);
                if (window != null)
                {
                    // The last sub-type is chosen instead of the default, so the round trip
                    // through GetXMLData shows the choice was saved and not just defaulted again.
                    window.SubTypeProps.SelectedSubType = window.SubTypeProps.AvailableSubTypes.Last();
                    ChildWindow restored = ChildWindowFactory.RestoreChildWindowSaved(window.GetXMLData(), history, app);
                    Assert.Equal(window.GetType(), restored.GetType());
                    Assert.Equal(window.SubTypeProps.SelectedSubType, restored.SubTypeProps.SelectedSubType);
                    window.Dispose();
                    restored.Dispose();
                }
            }
        }
    }
}
