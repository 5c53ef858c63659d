/*
 * Adds and removes pages of one report. Adding a page selects it. Removing asks the user to
 * confirm and acts only when the report has more than one page, so the last page can't be removed.
 * Nothing is saved or restored, and disposal drops the report reference.
 */
using Cal.CalIO;
using System.Windows.Forms;

namespace CalMAN_Workflow
{
    public class PageCountProperty : PropertiesControlVM
    {
        Report CurrentReport;

        public PageCountProperty(Report report)
        {
            CurrentReport = report;
        }

        public void AddReportPage()
        {
            ReportPage newPage = CurrentReport.AddNewReportPage();
            CurrentReport.SelectedHistory = newPage;
        }
        public void RemoveReportPage()
        {
            if (CurrentReport.History.Count > 1)
            {
                DialogResult confirm = ContextManager.UserPrompt.GetUserResponse(Localizer.LOC("CONFIRM_REMOVE_REPORT_PAGE"), "", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk);
                if (confirm == DialogResult.OK)
                {
                    // This removes the currently selected page, not a page passed in.
                    CurrentReport.RemoveReportPage(CurrentReport.SelectedHistory as ReportPage);
                }
            }
        }
        
        public override void RestoreData(ChildWindowSaved restoreData)
        {
        }

        public override void SaveData(ChildWindowSaved saveData)
        {
        }

        protected override void DisposeNative()
        {
            CurrentReport = null;
        }
    }
}
