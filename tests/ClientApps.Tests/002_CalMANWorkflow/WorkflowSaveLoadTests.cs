using System.IO;
using System.Linq;
using Cal.CalIO;
using CalMAN_Workflow;
using Xunit;

namespace ClientApps.Tests.CalMAN_Workflow
{
    [Collection("CalMAN_Workflow")]
    public class WorkflowSaveLoadTests
    {
        /// <summary>
        /// Opens each layout's history, as the user does, so its windows are built (waiting for a
        /// background restore of the page), and lists them.
        /// </summary>
        private static string[] Describe(Workflow workflow)
        {
            return workflow.LayoutCategories[0].Layouts.Select(layout =>
            {
                layout.SelectedHistory._Select();
                return layout.TitleProp.Title + ": " + string.Join(", ", layout.SelectedHistory.ChildWindows.Select(window => window.ItemType + "/" + window.SubTypeProps.SelectedSubType));
            }).ToArray();
        }

        [Fact]
        public void AWorkflowIsSavedAndLoadedBackPlainAndCompressed()
        {
            TestAppContext app = TestAppContext.Shared;
            Workflow workflow = app.CurrentWorkflow;
            Layout first = workflow.LayoutCategories[0].Layouts[0];
            first.TitleProp.Title = "Grey";
            first.PostActionProp.PreLogicAction = "METER.NOACTION";
            ChildWindowSaved gamma = new ChildWindowSaved() { ItemType = ChildWindowTypes.GAMMA };
            gamma.Properties.Add(new ChildWindowSavedProperty(SubTypeChartProperty.SUBTYPE_KEY, ChartSubType.ABSOLUTE_POINT.ToString()));
            first.SelectedHistory.AddNewChart(gamma, false);
            first.SelectedHistory.AddNewChart(new ChildWindowSaved() { ItemType = ChildWindowTypes.LABEL }, false);
            Layout second = workflow.LayoutCategories[0].Layouts[1];
            second.TitleProp.Title = "Colour";
            second.SelectedHistory.AddNewChart(new ChildWindowSaved() { ItemType = ChildWindowTypes.GAMUT_CIE }, true);
            string[] built = Describe(workflow);
            string path = Path.Combine(app.Folder, "Two layouts.cwfx");

            CalXML_Writer.WriteXMLString(path, workflow.GetSaveData(WorkflowSaveRestoreTypes.WorkflowOnly), false);
            Assert.True(app.WFLoadSave.LoadWorkFlowFromFile(path, WorkflowSaveRestoreTypes.WorkflowOnly));
            Assert.NotSame(workflow, app.CurrentWorkflow);
            Assert.Equal(built, Describe(app.CurrentWorkflow));
            Assert.Equal(new[] { "Grey: GAMMA/ABSOLUTE_POINT, LABEL/NOSUBTYPE", "Colour: GAMUT_CIE/XY" }, built);
            Assert.Equal("METER.NOACTION", app.CurrentWorkflow.LayoutCategories[0].Layouts[0].PostActionProp.PreLogicAction);

            app.DesignMode.IsRequested = true;
            app.CurrentWorkflow.LayoutCategories[0].Layouts[1].TitleProp.Title = "Colour 2";
            Assert.Equal(System.Windows.Forms.DialogResult.Yes, app.WFLoadSave.PromptSaveWorkflow());
            Assert.Equal(0x1f, File.ReadAllBytes(path)[0]);
            Assert.True(app.WFLoadSave.LoadWorkFlowFromFile(path, WorkflowSaveRestoreTypes.WorkflowOnly));
            Assert.Equal("Colour 2", app.CurrentWorkflow.LayoutCategories[0].Layouts[1].TitleProp.Title);
        }

        [Fact]
        public void AWorkflowWhoseGuidTheLicenceDoesNotHoldIsRefusedAndTheCurrentOneKept()
        {
            TestAppContext app = TestAppContext.Shared;
            Workflow current = app.CurrentWorkflow;
            XML_Workflow foreign = Workflow.GetEmptyWorkflow_XML(app);
            foreign.GUID = "6F0C2B8E-5D1A-4C3B-9E27-0A1B2C3D4E5F";
            app.Messages.Clear();

            Assert.False(app.LoadWorkflow(foreign, "Foreign.cwfx"));
            Assert.Same(current, app.CurrentWorkflow);
            Assert.Equal(new[] { "LICENSE_WORKFLOW_UNLICENSED" }, app.Messages);
        }

        [Fact]
        public void APickListUserFieldIsLoadedBackWithTheChosenValue()
        {
            MultiValueUserField room = new MultiValueUserField("Room");
            room.ValueOptions.Add("Lab");
            room.ValueOptions.Add("Studio");
            room.Value = "Studio";

            IUserFields loaded = UserFieldSaveRestore.RestoreUserField(UserFieldSaveRestore.SaveUserField(room));
            Assert.Equal("Studio", loaded.Value);
            Assert.Equal(new[] { "Lab", "Studio" }, ((MultiValueUserField)loaded).ValueOptions);
        }
    }
}
