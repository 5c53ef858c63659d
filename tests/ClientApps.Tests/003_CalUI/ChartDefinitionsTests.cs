using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Cal.CalIO;
using CalMAN_Workflow;
using ClientApps.Tests.CalMAN_Workflow;
using Xunit;

namespace ClientApps.Tests.CalUI
{
    [Collection("CalMAN_Workflow")]
    public class ChartDefinitionsTests
    {
        /// <summary>
        /// The chart and tool files the shipped loader names, read as Window1VM reads them: every
        /// entry has a name and an icon and its defaults restore into a window of its type (the
        /// EDITOR entry into the editor of its subtype).
        /// </summary>
        [Fact]
        public void ShippedChartAndToolEntriesRestoreIntoTheirWindows()
        {
            LoaderInfo loader = new LoaderInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Loader.ccfx"));
            List<ChartPropertiesDefinition> charts = ChartPropertiesDefinition.ReadInXML(loader.ChartsXmlPath);
            List<ChartPropertiesDefinition> tools = ChartPropertiesDefinition.ReadInXML(loader.ToolsXmlPath);
            Assert.Contains(tools, tool => tool.defaults.ItemType == ChildWindowTypes.CUSTOMERDATABASE);
            Assert.Contains(tools, tool => tool.defaults.ItemType == ChildWindowTypes.EDITOR);
            Assert.Contains(charts, chart => chart.defaults.ItemType == ChildWindowTypes.GAMMA);

            TestAppContext app = TestAppContext.Shared;
            DataHistoryReportPageBase history = app.CurrentWorkflow.SelectedCategory.SelectedLayout.SelectedHistory;
            foreach (ChartPropertiesDefinition entry in charts.Concat(tools))
            {
                Assert.False(string.IsNullOrEmpty(entry.engus));
                Assert.False(string.IsNullOrEmpty(entry.iconimage));
                ChildWindow window = ChildWindowFactory.RestoreChildWindowSaved(entry.defaults, history, app);
                Assert.NotNull(window);
                ChildWindowTypes expected = entry.defaults.ItemType == ChildWindowTypes.EDITOR ? ChildWindowTypes.GAMUT_EDITOR : entry.defaults.ItemType;
                Assert.Equal(expected, window.ItemType);
                Assert.Equal(entry.defaults.Width, window.BaseProps.ChildWidth);
                window.Dispose();
            }
        }
    }
}
