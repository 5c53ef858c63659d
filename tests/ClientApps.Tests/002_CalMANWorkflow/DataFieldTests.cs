using System.Linq;
using Cal.CalIO;
using CalMAN_Workflow;
using Xunit;

namespace ClientApps.Tests.CalMAN_Workflow
{
    [Collection("CalMAN_Workflow")]
    public class DataFieldTests
    {
        [Fact]
        public void ADataFieldShowsTheChosenValueOfTheMeasurementAtTheCursorAndKeepsItsChoice()
        {
            TestAppContext app = TestAppContext.Shared;
            DataHistoryReportPageBase history = app.CurrentWorkflow.SelectedCategory.SelectedLayout.SelectedHistory;
            CalContext context = (CalContext)history.calContext;
            app.RunActions(context, "METER.READGRAYSCALE()");

            ChildWindowSaved fieldDefaults = new ChildWindowSaved() { ItemType = ChildWindowTypes.DATAFIELD };
            fieldDefaults.Properties.Add(new ChildWindowSavedProperty("DataProvider", DataProviderTypes.GS.ToString()));
            DataFieldWindow window = (DataFieldWindow)history.AddNewChart(fieldDefaults, true);
            BaseCalDataSource source = window.FieldChooserProp.MyDataSource;
            source.CurrentPropertyName = source.PropertyNames.First(name => name.Key == "Y");

            Assert.Equal(context.Data.GrayScaleData.GetCurrentSingleMeasure().Y, double.Parse(window.CurrentDataField.ValueAsString), 3);
            Assert.Equal("Y: {0}", window.FieldChooserProp.DataFieldFormatString);
            DataFieldWindow restored = (DataFieldWindow)ChildWindowFactory.RestoreChildWindowSaved(window.GetXMLData(), history, app);
            Assert.Equal("Y", restored.FieldChooserProp.MyDataSource.CurrentPropertyName.Key);

            ChildWindowSaved preferencesDefaults = new ChildWindowSaved() { ItemType = ChildWindowTypes.DATAFIELD };
            preferencesDefaults.Properties.Add(new ChildWindowSavedProperty("DataProvider", DataProviderTypes.APP_PREFRENCES.ToString()));
            DataFieldWindow preferences = (DataFieldWindow)history.AddNewChart(preferencesDefaults, true);
            BaseCalDataSource preferencesSource = preferences.FieldChooserProp.MyDataSource;
            preferencesSource.CurrentPropertyName = preferencesSource.PropertyNames.First(name => name.Key == "ICC_Version");
            string before = preferences.CurrentDataField.ValueAsString;
            preferencesSource.CurrentDataSource = new AppColorspaceSettings() { ICC_Version = context.Options.UI_Options.ICC_Version == ICC_Versions.V4 ? ICC_Versions.V2 : ICC_Versions.V4 };
            Assert.NotEqual(before, preferences.CurrentDataField.ValueAsString);
        }
    }
}
