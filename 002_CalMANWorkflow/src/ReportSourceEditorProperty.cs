/*
 * Opens the report sources editor dialog for a given sources manager; the property itself has no
 * state to save or restore.
 */
using Cal.CalIO;

namespace CalMAN_Workflow
{
    public class ReportSourceEditorProperty : PropertiesControlVM
    {
        ReportSourcesManager ReportManager;
        public ReportSourceEditorProperty(ReportSourcesManager reportManager)
        {
            this.ReportManager = reportManager;
        }

        public override void RestoreData(ChildWindowSaved restoreData)
        {
        }

        public override void SaveData(ChildWindowSaved saveData)
        {
        }

        public void ShowSourcesEditor()
        {
            IReportSourcesEditor sourceWindow = UI_Provider.NewReportSourcesEditor(this.ReportManager);

            sourceWindow.ShowDialog();
        }
    }
}
