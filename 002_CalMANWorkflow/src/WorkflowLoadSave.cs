/*
 * Loads and saves workflow (.cwfx), workflow-with-data (.cdfx), layout (.clfx), report (.crfx) and
 * report page (.cpfx) files through CalXML_Writer, and licence-checks whatever it loads. The
 * Prompt methods only show file dialogs whose start folders come from paths captured in the
 * constructor. Workflow and report loads run inside a status splash, where DoLoadWorkflow and
 * DoLoadReport deserialize the file, check licensing and version, build the runtime object and
 * make it current on MainAppContext. Saves go through SaveWorkflowToFile or SaveReportToFile,
 * which take XML from the current object and write it compressed or as plain XML. The state shared
 * across all of this is MainAppContext's CurrentWorkflow, CurrentReport and the last-used paths in
 * its UI preferences.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Cal.CalIO;
using CalAppPlatform;
using Cal.CalDB;

namespace CalMAN_Workflow
{
    /// <summary>
    /// Handles load, save, and import of Workflow XML files.
    /// Has functions to create and write XML_Workflow objects from the runtime Workflow object.
    /// Has functions for moving Layouts into the currently loaded workflow from XML_Workflows on disk.
    /// </summary>
    public class WorkflowLoadSave
    {
        /// <summary>
        /// Supplies the current workflow and report, configuration, licensed features and
        /// preferences; every load and save reads or replaces objects held here.
        /// </summary>
        private readonly AppContext MainAppContext;
        /// <summary>
        /// When true, ValidateLicensing returns at once without checking anything. It is static, so
        /// the setting is shared by every instance.
        /// </summary>
        public static bool InInitialLicensing { get; set; } = false;
        /// <summary>
        /// These three folders are read once from the user's file info in the constructor and are
        /// not reassigned anywhere in this class, so later changes to that configuration are not
        /// seen here.
        /// </summary>
        public string WorkflowPath { get; private set; } = "";
        public string ReportPath { get; private set; } = "";
        public string CDFX_Path { get; private set; } = "";

        /// <summary>
        /// Caches the CDFX, workflow and report folders, which the file dialogs below use as their
        /// starting directories.
        /// </summary>
        public WorkflowLoadSave(AppContext mainAppContext)
        {
            this.MainAppContext = mainAppContext;
            CDFX_Path = MainAppContext.ConfigManager.UsersFileInfo.CDFX_DirPath;
            WorkflowPath = MainAppContext.ConfigManager.UsersFileInfo.WorkflowDirPath;
            ReportPath = MainAppContext.ConfigManager.UsersFileInfo.ReportsDirPath;
        }

        #region Load/Save Workflow
        /// <summary>
        /// Returns without loading if the save-before-close prompt is cancelled. withData chooses
        /// both the dialog (CDFX filter and folder) and the restore type (WorkflowAndData rather
        /// than WorkflowOnly).
        /// </summary>
        public void PromptLoadWorkflow(bool withData)
        {
            if (MainAppContext.PromptSaveWorkflow() == DialogResult.Cancel)
                return;

            string workflowFullPath;
            if (withData)
            {
                if (!PromptCdfxFileName(out workflowFullPath))
                    return;
            }
            else if (!PromptLoadWorkflowFileName(out workflowFullPath))
                return;

            WorkflowSaveRestoreTypes loadType = WorkflowSaveRestoreTypes.WorkflowOnly;
            if (withData)
                loadType = WorkflowSaveRestoreTypes.WorkflowAndData;
                
            // DoLoadWorkflow already records LastWorkflowPath on success; this repeats it for
            // workflow-only loads only.
            bool success = LoadWorkFlowFromFile(workflowFullPath, loadType);
            if (success && !withData)
            {
                MainAppContext.CurrentAppSettings.UI_Preferences.LastWorkflowPath = workflowFullPath;
                return;
            }
        }

        /// <summary>
        /// On cancel it returns false and leaves filePath empty, so callers must check the return
        /// value before using the path.
        /// </summary>
        public bool PromptLoadWorkflowFileName(out string filePath)
        {
            filePath = "";
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.InitialDirectory = WorkflowPath;
            openFileDialog.Filter = Localizer.LOC("FIND_WORKFLOW_FILTER");

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                filePath = openFileDialog.FileName;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Matches PromptLoadWorkflowFileName, but starts in the CDFX folder and filters for
        /// workflow-with-data files.
        /// </summary>
        public bool PromptCdfxFileName(out string filePath)
        {
            filePath = "";
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.InitialDirectory = CDFX_Path;
            openFileDialog.Filter = Localizer.LOC("FIND_WORKFLOW_DATA_FILTER");

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                filePath = openFileDialog.FileName;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Runs DoLoadWorkflow through a status splash and waits for it in ShowDialog. The result
        /// is true only when CompletedSuccessfully holds true; false or no value counts as failure.
        /// </summary>
        public bool LoadWorkFlowFromFile(string fullPath, WorkflowSaveRestoreTypes restoreType)
        {
            IWorkflowStatusSplash workflowSplash = UI_Provider.NewWorkflowSplash();
            workflowSplash.SetWork(DoLoadWorkflow, fullPath, restoreType);
            workflowSplash.ShowDialog();

            if (workflowSplash.CompletedSuccessfully.GetValueOrDefault() && workflowSplash.CompletedSuccessfully.HasValue)
                return true; //All done

            //Background thread gave an error
            if (workflowSplash.ClearedPreviousWorkflow)
                MainAppContext.StartNewWorkFlow();

            return false;
        }

        /// <summary>
        /// DoWork-style handler. e.Result starts false and becomes true only at the end, so any
        /// early return reports failure. The argument is a WorkflowStatusSplashArg that carries the
        /// splash, the path and the restore type.
        /// </summary>
        private void DoLoadWorkflow(object sender, DoWorkEventArgs e)
        {
            Stopwatch watch = new Stopwatch();
            watch.Start();

            e.Result = false;

            WorkflowStatusSplashArg workflowSplashArg = (WorkflowStatusSplashArg)e.Argument;
            IWorkflowStatusSplash workflowSplash = workflowSplashArg.sender;
            string fullPath = (string)workflowSplashArg.arg;

            FileInfo file = new FileInfo(fullPath);
            Workflow loadedWorkflow = null;

            //Check to make sure the specified path exists
            if (!File.Exists(fullPath))
            {
                UI_IUserInteraction.ShowUserMessage(Localizer.LOC("WORKFLOW_NOT_FOUND").Replace("{0}", fullPath), "", MessageBoxIcon.Information);
                e.Result = false;
                return;
            }

            //Read the XML file
            workflowSplash.Status = Cal.CalIO.Localizer.LOC("INIT_READ_WORKFLOW");

            XML_Workflow loadedWorkflowXML;
            try
            {
                loadedWorkflowXML = GetWorkflowXMLFromPath(fullPath);
            }
            catch (Exception ex)
            {
                AppLogger.WriteDebugMessage(UI_IO_DebugDevice.File, "***Workflow Deserialize Error***");
                AppLogger.WriteDebugMessage(UI_IO_DebugDevice.File, ex.StackTrace);
                e.Result = false;
                return;
            }

            if (loadedWorkflowXML == null)
            {
                e.Result = false;
                return;
            }

            //Check licensing
            workflowSplash.Status = Cal.CalIO.Localizer.LOC("INIT_LICENSING_WORKFLOW");
            // The workflow's HasEnteredDesignMode is passed as VerifyWorkflowGUID's isCustom flag,
            // so a workflow that has been edited in design mode also needs the custom-workflow
            // feature.
            if (!VerifyWorkflowGUID(loadedWorkflowXML.GUID, loadedWorkflowXML.HasEnteredDesignMode, false))
            {
                UI_IUserInteraction.ShowUserMessage(Cal.CalIO.Localizer.LOC("LICENSE_WORKFLOW_UNLICENSED"), "", MessageBoxIcon.Information);
                e.Result = false;
                return;
            }

            //Check UI Version
            Version loadedVersion = new Version(loadedWorkflowXML.UIVersion);
            if (MainAppContext.UIVersion < loadedVersion)
            {
                UI_IUserInteraction.ShowUserMessage(string.Format(Cal.CalIO.Localizer.LOC("WORKFLOW_NEW_THAN_APPLICATION"), loadedVersion.ToString()), "", MessageBoxIcon.Information);
                e.Result = false;
                return;
            }

            List<XML_Layout> reportsToImport = new List<XML_Layout>();

            // Every report-type layout in every category is moved out into reportsToImport and
            // replaced in place by an empty layout that carries the workflow's global colorspace
            // options. The index loop is what allows the list element to be replaced while
            // iterating.
            foreach (XML_LayoutCategory category in loadedWorkflowXML.LayoutCategories)
            {
                for (int layoutIndex = 0; layoutIndex < category.Layouts.Count; layoutIndex++)
                {
                    if (category.Layouts[layoutIndex].Type == XML_LayoutType.Report)
                    {
                        XML_Layout report = category.Layouts[layoutIndex];

                        reportsToImport.Add(category.Layouts[layoutIndex]);//layouts
                        category.Layouts[layoutIndex] = Layout.GetEmptyLayout_XML();
                        category.Layouts[layoutIndex].LayoutColorspaceOptions = loadedWorkflowXML.GlobalOptions;

                        // Only a report with a non-blank best title leaves a visible placeholder:
                        // it keeps the report's title and gets a pre-action property that switches
                        // the application into report mode.
                        if (!string.IsNullOrEmpty(report.GetBestTitle().Trim()))
                        {
                            category.Layouts[layoutIndex].Title = report.GetBestTitle();
                            category.Layouts[layoutIndex].Properties.Add(new ChildWindowSavedProperty(ActionLogicBaseProperty.PRE_ACTION_KEY, "APPLICATION_SHELL.SET_APP_MODE(REPORT)"));
                        }
                    }
                }
            }

            // ImportReports reads element 0 of the list, so it is called only when at least one
            // report was extracted.
            if (reportsToImport.Count > 0)
                ImportReports(reportsToImport, loadedWorkflowXML);

            // Reports are imported before this flag is set, so a failure in the import dialog does
            // not reset the current workflow.
            workflowSplash.ClearedPreviousWorkflow = true;
            workflowSplash.Status = Cal.CalIO.Localizer.LOC("INIT_CLEAR_LAST_WORKFLOW");
            Workflow oldWorkflow = MainAppContext.CurrentWorkflow;
            try
            {
                // The constructor receives the modified XML, with reports already swapped for
                // placeholders, along with the splash so it can post progress.
                loadedWorkflow = new Workflow(MainAppContext, file, loadedWorkflowXML, workflowSplashArg.restoreType, workflowSplash);
            }
            catch (WorkflowReportNotLicensedException)
            {
                UI_IUserInteraction.ShowUserMessage(Cal.CalIO.Localizer.LOC("LICENSE_WORKFLOW_REPORTS_UNLICENSED"), "", MessageBoxIcon.Information);
                e.Result = false;
                return;
            }
            catch (Exception ex)
            {
                AppLogger.WriteDebugMessage(UI_IO_DebugDevice.File, "***Workflow Constructor Error***");
                AppLogger.WriteDebugMessage(UI_IO_DebugDevice.File, ex.StackTrace);
                e.Result = false;
                return;
            }

            // When the saved title is the localized "Untitled", the title is taken from the file
            // name instead.
            FileInfo workflowFile = new FileInfo(fullPath);
            if (loadedWorkflow.TitleProp.Title == Cal.CalIO.Localizer.LOC("UNTITLED"))
                loadedWorkflow.TitleProp.Title = workflowFile.Name.Replace("." + workflowFile.Extension, "");

            workflowSplash.Status = "Workflow load complete";

            //Open the first history
            loadedWorkflow.SelectedCategory.SelectedLayout.SelectedHistory._Select();

            workflowSplash.Status = "Workflow load complete";

            // Design mode is cleared before the new workflow is made current. The restore queue
            // starts only once the workflow is installed and the path recorded.
            MainAppContext.DesignMode.IsRequested = false;
            MainAppContext.CurrentWorkflow = loadedWorkflow;
            MainAppContext.CurrentAppSettings.UI_Preferences.LastWorkflowPath = fullPath;
            loadedWorkflow.RestoreQueue.StartQueue();
            e.Result = true;

            watch.Stop();
            // Milliseconds are converted to seconds and logged with at most one decimal; for
            // example, 1234 ms is logged as "1.2 seconds".
            float duration = (float)watch.Elapsed.TotalMilliseconds / 1000f;
            AppLogger.WriteDebugMessage(UI_IO_DebugDevice.File, loadedWorkflow.TitleProp.Title + " Loaded in " + duration.ToString("0.#") + " seconds.");
        }

        /// <summary>
        /// Deserializes a workflow file into XML_Workflow through CalXML_Writer; AddLayout uses it
        /// for layout files as well.
        /// </summary>
        public XML_Workflow GetWorkflowXMLFromPath(string fullPath)
        {
            return (XML_Workflow)CalXML_Writer.GetSerializedData(typeof(XML_Workflow), fullPath);
        }

        /// <summary>
        /// Same reader with the XML_Workflow_AbrLicensing type, for callers that need only that
        /// subset of the file.
        /// </summary>
        public XML_Workflow_AbrLicensing GetAbr_WorkflowXMLFromPath(string fullPath)
        {
            return (XML_Workflow_AbrLicensing)CalXML_Writer.GetSerializedData(typeof(XML_Workflow_AbrLicensing), fullPath);
        }

        /// <summary>
        /// Shows the report import dialog through CalUISync. The code after that call reads
        /// reportImport, so it depends on the lambda having run before DoSendSync_ returns.
        /// </summary>
        private void ImportReports(List<XML_Layout> InlineReports, XML_Workflow originWorkflow)
        {
            IReportImportWindow reportImport = null;
            CalUISync.Instance.DoSendSync_((param0) =>
            {
                reportImport = UI_Provider.NewReportImportWindow();
                reportImport.Reports = InlineReports;
                // The dialog opens with the first extracted report preselected.
                reportImport.SelectedReport = InlineReports[0];
                reportImport.ShowDialog();
            });

            if (reportImport.ImportReport)
            {
                // The new report starts from an empty report template and takes the chosen
                // report's pages and title, plus the origin workflow's images and user fields.
                XML_ReportWorkflow save = ReportWorkflow.GetEmptyReportWorkflow(MainAppContext);

                save.ReportPages = reportImport.SelectedReport;
                save.Title = reportImport.SelectedReport.GetBestTitle();
                save.WorkflowImages = originWorkflow.WorkflowImages;
                save.userfields = originWorkflow.userfields;

                // The report file name comes from its title, with characters invalid in file names
                // removed, so it lands in ReportPath as "<title>.crfx". An existing file of that
                // name is loaded from memory but never overwritten.
                string reportFileName = save.Title ?? "";
                foreach (char c in Path.GetInvalidFileNameChars())
                    reportFileName = reportFileName.Replace(c.ToString(), "");
                FileInfo file = new FileInfo(Path.Combine(MainAppContext.WFLoadSave.ReportPath, reportFileName + ".crfx"));
                // The imported report becomes the current report in memory before any file write,
                // with the computed .crfx path as its file.
                MainAppContext.CurrentReport = new ReportWorkflow(MainAppContext, file, save, WorkflowSaveRestoreTypes.WorkflowOnly, null);
                if (!file.Exists)
                {
                    WriteReportXMLFile(true, file, save);
                }
            }
            // The restore queue of CurrentReport is started whether or not the user chose to
            // import, so the existing report is restored again if the import was declined.
            MainAppContext.CurrentReport.RestoreQueue.StartQueue();
        }
        #endregion

        #region Load/Save Report
        /// <summary>
        /// Opens a file load prompt for the user to select a report file.  
        /// After selecting a report file, then loads the report file.
        /// </summary>
        public void LoadReport()
        {
            string path;
            WorkflowSaveRestoreTypes loadType = WorkflowSaveRestoreTypes.WorkflowOnly;
            if (PromptLoadReportFileName(out path))
                LoadReportFromFile(path, loadType);
        }

        /// <summary>
        /// Starts in the report folder. On cancel it returns false and leaves reportPath empty.
        /// </summary>
        public bool PromptLoadReportFileName(out string reportPath)
        {
            reportPath = "";
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.InitialDirectory = ReportPath;
            openFileDialog.Filter = Localizer.LOC("FIND_REPORT_FILTER");

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                reportPath = openFileDialog.FileName;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Mirrors LoadWorkFlowFromFile. On success it records LastReportPath; on a failure after
        /// the old report was cleared, it installs a new empty ReportWorkflow.
        /// </summary>
        public bool LoadReportFromFile(string fullPath, WorkflowSaveRestoreTypes restoreType)
        {
            IWorkflowStatusSplash workflowSplash = UI_Provider.NewWorkflowSplash();
            workflowSplash.SetWork(DoLoadReport, fullPath, restoreType);
            workflowSplash.ShowDialog();

            if (workflowSplash.CompletedSuccessfully.GetValueOrDefault() && workflowSplash.CompletedSuccessfully.HasValue)
            {
                MainAppContext.CurrentAppSettings.UI_Preferences.LastReportPath = fullPath;
                return true; //All done
            }
            //Background thread gave an error
            if (workflowSplash.ClearedPreviousWorkflow)
                MainAppContext.CurrentReport = new ReportWorkflow(MainAppContext);

            return false;
        }

        /// <summary>
        /// Background work that reads, license checks and loads a report file, then makes it the current report.
        /// </summary>
        private void DoLoadReport(object sender, DoWorkEventArgs e)
        {
            Stopwatch watch = new Stopwatch();
            watch.Start();

            e.Result = false;

            //Parse arguments
            WorkflowStatusSplashArg workflowSplashArg = (WorkflowStatusSplashArg)e.Argument;
            IWorkflowStatusSplash workflowSplash = workflowSplashArg.sender;
            string fullPath = (string)workflowSplashArg.arg;

            FileInfo file = new FileInfo(fullPath);

            //Read the XML file
            workflowSplash.Status = Cal.CalIO.Localizer.LOC("INIT_READ_WORKFLOW");

            XML_ReportWorkflow loadedReportXML;
            try
            {
                loadedReportXML = GetReportXMLFromPath(fullPath);
            }
            catch
            {
                e.Result = false;
                return;
            }

            //Check licensing
            workflowSplash.Status = Cal.CalIO.Localizer.LOC("INIT_LICENSING_WORKFLOW");
            // isReport is true here, so a report that is custom or has no GUID needs the
            // custom-report feature rather than the custom-workflow one.
            if (!VerifyWorkflowGUID(loadedReportXML.GUID, loadedReportXML.HasEnteredDesignMode, true))
            {
                UI_IUserInteraction.ShowUserMessage(Cal.CalIO.Localizer.LOC("LICENSE_WORKFLOW_UNLICENSED"), "", MessageBoxIcon.Information);
                e.Result = false;
                return;
            }

            //Check UI Version
            Version loadedVersion = new Version(loadedReportXML.UIVersion);
            if (MainAppContext.UIVersion < loadedVersion)
            {
                UI_IUserInteraction.ShowUserMessage(string.Format(Cal.CalIO.Localizer.LOC("REPORT_NEW_THAN_APPLICATION"), loadedVersion.ToString()), "", MessageBoxIcon.Information);
                e.Result = false;
                return;
            }

            workflowSplash.ClearedPreviousWorkflow = true;
            workflowSplash.Status = Cal.CalIO.Localizer.LOC("INIT_CLEAR_LAST_WORKFLOW");
            ReportWorkflow oldWorkflow = MainAppContext.CurrentReport;
            ReportWorkflow loadedReport;
            try
            {
                loadedReport = new ReportWorkflow(MainAppContext, file, loadedReportXML, workflowSplashArg.restoreType, workflowSplash);
            }
            catch (WorkflowReportNotLicensedException)
            {
                UI_IUserInteraction.ShowUserMessage(Cal.CalIO.Localizer.LOC("LICENSE_WORKFLOW_REPORTS_UNLICENSED"), "", MessageBoxIcon.Information);
                e.Result = false;
                return;
            }
            catch
            {
                e.Result = false;
                return;
            }

            FileInfo reportFile = new FileInfo(fullPath);
            // When the title is the localized "Untitled", it is taken from the file name, as in
            // the workflow load.
            if (loadedReport.TitleProp.Title == Cal.CalIO.Localizer.LOC("UNTITLED"))
                loadedReport.TitleProp.Title = reportFile.Name.Replace("." + reportFile.Extension, "");

            // The restore queue is started only after the loaded report has been made current.
            MainAppContext.CurrentReport = loadedReport;
            e.Result = true;

            watch.Stop();
            MainAppContext.CurrentReport.RestoreQueue.StartQueue();
        }

        /// <summary>
        /// Gets a report from file path
        /// </summary>
        /// <param name="fullPath"></param>
        /// <returns></returns>
        public XML_ReportWorkflow GetReportXMLFromPath(string fullPath)
        {
            return (XML_ReportWorkflow)CalXML_Writer.GetSerializedData(typeof(XML_ReportWorkflow), fullPath);
        }
        #endregion

        #region Save On Close, Save As Workflow, Save As Workflow With Data, Save Workflow To File

        /// <summary>
        /// Returns a DialogResult.Yes if the Workflow does not need to be save because 1) there is no changed data or the current Workflow has not been modified
        /// Shows a prompt if the workflow is modified asking to save the current Workflow (DialogResult.Cancel if the user cancels, DialogResult.No if user doesn't want to save, DialogResult.Yes if the user wants to save
        /// </summary>
        /// <returns></returns>
        public DialogResult PromptSaveWorkflow()
        {
            //Check for unsaved changes
            if (!MainAppContext.CurrentWorkflow.IsWorkflowDirty())
                return DialogResult.Yes;

            //Show the prompt
            string saveMessage = Cal.CalIO.Localizer.LOC("CLOSING_SAVE_WORKFLOW");
            DialogResult result = UI_IUserInteraction.GetUserResponse(saveMessage, Cal.CalIO.Localizer.LOC("CLOSING_SAVE_HEADER"), MessageBoxButtons.YesNoCancel, System.Windows.Forms.MessageBoxIcon.Asterisk);

            switch (result)
            {
                case DialogResult.Yes:
                    // With a known original path, the save is silent and encrypted to that path,
                    // with no file dialog. Otherwise SaveWorkflow asks for a location. In both
                    // cases SaveWorkflowToFile's Yes or No becomes the result.
                    if (!string.IsNullOrEmpty(MainAppContext.CurrentWorkflow.OriginalWorkflowFullPath))
                        return SaveWorkflowToFile(MainAppContext.CurrentWorkflow.OriginalWorkflowFullPath, false, true);
                    else
                        return SaveWorkflow(true);
                // No and Cancel from the prompt are passed back unchanged; a No means the changes
                // are discarded, not saved.
                default:
                    return result;
            }
        }

        /// <summary>
        /// Offers the current workflow's folder and file name with a .cwfx filter. If building or
        /// showing that dialog throws, a plainer dialog is shown instead. Either way the chosen
        /// name goes to SaveWorkflowToFile without data.
        /// </summary>
        public DialogResult SaveWorkflow(bool encrypted)
        {
            SaveFileDialog saveFileDialog;
            try
            {
                saveFileDialog = new SaveFileDialog();
                saveFileDialog.InitialDirectory = MainAppContext.CurrentWorkflow.WorkflowPath;
                saveFileDialog.Filter = Cal.CalIO.Localizer.LOC("WORKFLOWS") + " (*.cwfx)|*.cwfx";
                saveFileDialog.DefaultExt = "cwfx";
                saveFileDialog.FileName = MainAppContext.CurrentWorkflow.WorkflowFileName;

                if (saveFileDialog.ShowDialog() == DialogResult.Cancel)
                    return DialogResult.Cancel;

                string fullPath = saveFileDialog.FileName;
            }
            catch
            {
                saveFileDialog = new SaveFileDialog();
                saveFileDialog.InitialDirectory = Environment.SpecialFolder.Personal.ToString();
                saveFileDialog.Filter = Cal.CalIO.Localizer.LOC("WORKFLOWS") + " (*.cwfx)|*.cwfx";
                saveFileDialog.DefaultExt = "cwfx";
                if (saveFileDialog.ShowDialog() == DialogResult.Cancel)
                    return DialogResult.Cancel;

                string fullPath = saveFileDialog.FileName;
            }

            // The dialog object from whichever branch ran supplies the file name.
            return SaveWorkflowToFile(saveFileDialog.FileName, false, encrypted);
        }

        /// <summary>
        /// Saves the workflow together with its data as a .cdfx file in the CDFXS folder read from
        /// the user's XML configuration. The result of SaveWorkflowToFile is not passed back.
        /// </summary>
        public void SaveAsWorkflowWithData()
        {
            SaveFileDialog saveFileDialog;
            try
            {
                saveFileDialog = new SaveFileDialog();
                saveFileDialog.InitialDirectory = ((CalXMLFile)MainAppContext.ConfigManager.UsersFileInfo).AllXmlNodes["CDFXS"];
                saveFileDialog.Filter = Cal.CalIO.Localizer.LOC("CalDataFile") + " (*.cdfx)|*.cdfx";
                saveFileDialog.DefaultExt = "cdfx";
                // With OverwriteCDFX set, the dialog suggests the workflow's own file name.
                // Otherwise it suggests the current date formatted year_month_day, a hyphen, and
                // the workflow title.
                if (MainAppContext.CurrentWorkflow.OverwriteCDFX)
                    saveFileDialog.FileName = MainAppContext.CurrentWorkflow.WorkflowFileName;
                else
                    saveFileDialog.FileName = DateTime.Now.ToString("yyyy_MM_dd") + "-" + MainAppContext.CurrentWorkflow.TitleProp.Title;

                string fileName = System.IO.Path.ChangeExtension(saveFileDialog.FileName, ".cdfx");
                string full_path = System.IO.Path.Combine(saveFileDialog.InitialDirectory, fileName + "." + saveFileDialog.DefaultExt);

                // When not overwriting, existing files are skipped by appending " (2)", " (3)" and
                // so on to the suggested name until no file exists at the built path. The dialog
                // then opens with that name.
                if (!MainAppContext.CurrentWorkflow.OverwriteCDFX)
                {
                    int fileNum = 2;
                    while (System.IO.File.Exists(full_path))
                    {
                        fileName = saveFileDialog.FileName + " (" + fileNum + ")";
                        full_path = System.IO.Path.Combine(saveFileDialog.InitialDirectory, fileName + "." + saveFileDialog.DefaultExt);
                        fileNum++;
                    }
                    saveFileDialog.FileName = fileName;
                }

                if (saveFileDialog.ShowDialog() == DialogResult.Cancel)
                    return;

                string fullPath = saveFileDialog.FileName;
            }
            catch
            {
                //The above can throw exceptions in Windows 8
                saveFileDialog = new SaveFileDialog();
                saveFileDialog.InitialDirectory = Environment.SpecialFolder.Personal.ToString();
                if (saveFileDialog.ShowDialog() == DialogResult.Cancel)
                    return;

                string fullPath = saveFileDialog.FileName;
            }

            // Data saves are always written encrypted.
            SaveWorkflowToFile(saveFileDialog.FileName, true, true);
        }

        /// <summary>
        /// Save current Workspace to the specified filepath.
        /// Workflow files are normally encrypted so if encrypted = false the file will be plain text.
        /// Returns DialogResult.Yes if saved successfully and DialogResult.No if save threw an exception
        /// </summary>
        /// <param name="encrypted"></param>
        private DialogResult SaveWorkflowToFile(string filepath, bool withData, bool encrypted)
        {
            // Saves the current workflow in a fixed order: fix the title, confirm it for new
            // files, adjust flags and version, build the XML, write it, then update paths and the
            // dirty state. Any exception in the write phase is logged, shown to the user and
            // returned as No.
            FileInfo file = new FileInfo(filepath);

            // An "Untitled" workflow takes its title from the file name without the extension; for
            // example, "Line A.cwfx" gives "Line A".
            if ((MainAppContext.CurrentWorkflow.TitleProp.Title == Cal.CalIO.Localizer.LOC("UNTITLED")) && (!string.IsNullOrWhiteSpace(file.Extension)))
                MainAppContext.CurrentWorkflow.TitleProp.Title = file.Name.Replace(file.Extension, "");

            // Only a workflow-only save to a new file asks the user to confirm the title; data
            // saves and overwrites skip this prompt.
            if ((!file.Exists) && (!withData))
            {
                IPromptTitleConfirm promptTitle = UI_Provider.NewPromptTitleConfirm();
                promptTitle.DataContext = MainAppContext.CurrentWorkflow.TitleProp;
                promptTitle.ShowDialog();
            }

            try
            {
                // withData chooses which save type GetSaveData builds, which decides whether
                // measurement data goes into the file.
                WorkflowSaveRestoreTypes saveType = withData ? WorkflowSaveRestoreTypes.WorkflowAndData : WorkflowSaveRestoreTypes.WorkflowOnly;

                if (!encrypted)
                    MainAppContext.CurrentWorkflow.IsCustom = false;
                    //set to false if user directly saved the file


                if (!withData)
                    //Increment working version before saving
                    MainAppContext.CurrentWorkflow.IncrementWorkflowVersion();


                //Get Workflow XML
                XML_Workflow savedWorkflow = MainAppContext.CurrentWorkflow.GetSaveData(saveType);


                //Write Workflow
                WriteWorkflowXMLFile(encrypted, file, savedWorkflow);

                // Data saves do not change the last workflow path or the workflow's own saved
                // path, so the workflow keeps pointing at its .cwfx file. The dirty state is still
                // reset in both cases.
                if (!withData)
                    MainAppContext.CurrentAppSettings.UI_Preferences.LastWorkflowPath = filepath;

                //Set the Workflow's paths
                FileInfo savedWorkflowFile = new FileInfo(filepath);
                if (!withData)
                    MainAppContext.CurrentWorkflow.SetSavedPath(savedWorkflowFile);

                //Let Workflow know the currently loaded workflow has been saved
                MainAppContext.CurrentWorkflow.ResetSaveState();

                return DialogResult.Yes;
            }
            catch (Exception e)
            {
                AppLogger.WriteExceptionMessage(e);
                string errorSave_message = Cal.CalIO.Localizer.LOC("ERROR_SAVE_WORKFLOW");
                UI_IUserInteraction.ShowUserMessage(errorSave_message, Cal.CalIO.Localizer.LOC("ERROR"), MessageBoxIcon.Error);

                return DialogResult.No;
            }
        }

        /// <summary>
        /// Unencrypted output gets IsCustom and HasEnteredDesignMode cleared before writing. The
        /// encrypted flag chooses the compressed writer; otherwise the plain XML writer is used.
        /// </summary>
        private void WriteWorkflowXMLFile(bool encrypted, FileInfo file, XML_Workflow savedWorkflow)
        {
            if (!encrypted)
            {
                //if save workflow has been used then modifications wont be allowed.
                savedWorkflow.IsCustom = false;
                savedWorkflow.HasEnteredDesignMode = false;
            }

            if (encrypted)
                CalXML_Writer.WriteCompressedXMLString(file, savedWorkflow);
            else
                CalXML_Writer.WriteXMLString(file, savedWorkflow, encrypted);
        }
        #endregion

        #region Save/Add Layout

        /// <summary>
        /// The single-layout XML is built first, and the file dialog opens only when that XML is
        /// not null. The layout is always written without encryption, so it is saved with its
        /// custom and design-mode flags cleared.
        /// </summary>
        public void SaveLayout(Layout layoutToSave)
        {
            string layoutName = layoutToSave.TitleProp.Title;

            string savePath;
            XML_Workflow singleLayoutWf = MainAppContext.CurrentWorkflow.GetSingleLayoutSave(layoutToSave);

            if ((singleLayoutWf != null) && PromptSaveLayoutFileName(layoutName, out savePath))
            {
                WriteWorkflowXMLFile(false, new FileInfo(savePath), singleLayoutWf);
            }
        }

        /// <summary>
        /// Loads a layout file as an XML_Workflow and adds it to the given category. A null read
        /// adds nothing.
        /// </summary>
        public void AddLayout(LayoutCategory categoryForLayout)
        {
            string loadPath;
            if (PromptLoadLayoutFileName(out loadPath))
            {
                XML_Workflow wf = GetWorkflowXMLFromPath(loadPath);
                if (wf != null)
                {
                    MainAppContext.CurrentWorkflow.AddSingleLayout(wf, categoryForLayout);
                }
            }
        }

        /// <summary>
        /// Suggests the layout title with a .clfx extension in the workflow folder. On cancel it
        /// returns false and leaves filePath empty.
        /// </summary>
        public bool PromptSaveLayoutFileName(string defaultName, out string filePath)
        {
            filePath = "";
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.InitialDirectory = WorkflowPath;
            saveFileDialog.FileName = defaultName + ".clfx";
            saveFileDialog.Filter = Cal.CalIO.Localizer.LOC("FIND_LAYOUT_FILTER");

            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                filePath = saveFileDialog.FileName;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Uses the same layout filter and folder as PromptSaveLayoutFileName.
        /// </summary>
        public bool PromptLoadLayoutFileName(out string filePath)
        {
            filePath = "";
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.InitialDirectory = WorkflowPath;
            openFileDialog.Filter = Cal.CalIO.Localizer.LOC("FIND_LAYOUT_FILTER");

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                filePath = openFileDialog.FileName;
                return true;
            }
            return false;
        }
        #endregion

        #region Save/Add Report
        /// <summary>
        /// Offers the current report's folder and file name with a .crfx filter. If that dialog
        /// throws, a fallback dialog is shown instead. The chosen name goes to SaveReportToFile.
        /// </summary>
        public void SaveReport(bool encrypted)
        {
            SaveFileDialog saveFileDialog;
            try
            {
                saveFileDialog = new SaveFileDialog();
                saveFileDialog.InitialDirectory = MainAppContext.CurrentReport.ReportPath;
                saveFileDialog.Filter = Cal.CalIO.Localizer.LOC("REPORTS") + " (*.crfx)|*.crfx";
                saveFileDialog.DefaultExt = "crfx";
                saveFileDialog.FileName = MainAppContext.CurrentReport.ReportFileName;

                if (saveFileDialog.ShowDialog() == DialogResult.Cancel)
                    return;

                string fullPath = saveFileDialog.FileName;
            }
            catch
            {
                //Possibly the above threw an exception because of the poorly thought out directory structure in Windows 7 and 8. Retry with a better directory.
                saveFileDialog = new SaveFileDialog();
                saveFileDialog.InitialDirectory = Environment.SpecialFolder.Personal.ToString();
                saveFileDialog.Filter = Cal.CalIO.Localizer.LOC("REPORTS") + " (*.crfx)|*.crfx";
                saveFileDialog.DefaultExt = "xml";
                if (saveFileDialog.ShowDialog() == DialogResult.Cancel)
                    return;

                string fullPath = saveFileDialog.FileName;
            }

            SaveReportToFile(saveFileDialog.FileName, encrypted);
        }

        /// <summary>
        /// Save current Workspace to the specified filepath.
        /// Workflow files are normally encrypted so if encrypted = false the file will be plain text.
        /// </summary>
        /// <param name="encrypted"></param>
        private void SaveReportToFile(string filepath, bool encrypted)
        {
            FileInfo file = new FileInfo(filepath);

            // The default report title is the localized "Untitled" and "Report" joined by a space;
            // only that exact title is replaced by the file name without its extension.
            if (MainAppContext.CurrentReport.TitleProp.Title == Cal.CalIO.Localizer.LOC("UNTITLED") + " " + Cal.CalIO.Localizer.LOC("REPORT"))
                MainAppContext.CurrentReport.TitleProp.Title = file.Name.Replace(file.Extension, "");

            if (!file.Exists)
            {
                IPromptTitleConfirm promptTitle = UI_Provider.NewPromptTitleConfirm();
                promptTitle.DataContext = MainAppContext.CurrentReport.TitleProp;
                promptTitle.ShowDialog();
            }

            if (!encrypted)
                MainAppContext.CurrentReport.IsCustom = false;
                //set to false if user directly saved the file

            //Increment report version before saving
            MainAppContext.CurrentReport.IncrementWorkflowVersion();
            try
            {
                XML_ReportWorkflow savedReport = MainAppContext.CurrentReport.GetSaveData(WorkflowSaveRestoreTypes.WorkflowOnly);

                WriteReportXMLFile(encrypted, file, savedReport);

                // The saved path and last report path are updated only after the write succeeds.
                MainAppContext.CurrentReport.SetSavedPath(file);

                MainAppContext.CurrentAppSettings.UI_Preferences.LastReportPath = file.FullName;
            }
            catch(Exception e)
            {
                AppLogger.WriteExceptionMessage(e);
                string errorSave_message = Cal.CalIO.Localizer.LOC("ERROR_SAVE_WORKFLOW");
                UI_IUserInteraction.ShowUserMessage(errorSave_message, Cal.CalIO.Localizer.LOC("ERROR"), MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The IsCustom written to the file is the inverse of encrypted: plain XML is marked custom
        /// and compressed output is not, whatever the in-memory report holds. The same flag chooses
        /// the compressed or the plain writer.
        /// </summary>
        private void WriteReportXMLFile(bool encrypted, FileInfo file, XML_ReportWorkflow savedReport)
        {
            //if save workflow has been used then modifications wont be allowed to pass go.
            savedReport.IsCustom = !encrypted;
            if (encrypted)
                CalXML_Writer.WriteCompressedXMLString(file, savedReport);
            else
                CalXML_Writer.WriteXMLString(file, savedReport, encrypted);
        }

        /// <summary>
        /// Report page data is requested only after a file name is chosen, and page files are
        /// always written through the encrypted (compressed) path.
        /// </summary>
        public void SaveReportPage(ReportPage pageToSave)
        {
            string savePath;
            if (PromptSaveReportPageFileName(pageToSave.TitleProp.Title, out savePath))
            {
                XML_ReportWorkflow wf = MainAppContext.CurrentReport.GetReportPageSaveData(pageToSave);
                WriteReportXMLFile(true, new FileInfo(savePath), wf);
            }
        }

        /// <summary>
        /// Reads a .cpfx page file and hands the whole XML_ReportWorkflow to the current report to
        /// merge in.
        /// </summary>
        public void AddReportPage()
        {
            string loadPath;
            if (PromptLoadReportPageFileName(out loadPath))
            {
                XML_ReportWorkflow wf = GetReportXMLFromPath(loadPath);
                MainAppContext.CurrentReport.AddReportPage(wf);
            }
        }

        /// <summary>
        /// Suggests the page title with a .cpfx extension in the report folder. On cancel it
        /// returns false and leaves filePath empty.
        /// </summary>
        public bool PromptSaveReportPageFileName(string fileName, out string filePath)
        {
            filePath = "";
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.FileName = fileName + ".cpfx";
            saveFileDialog.InitialDirectory = ReportPath;
            saveFileDialog.Filter = Cal.CalIO.Localizer.LOC("FIND_REPORTPAGE_FILTER");

            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                filePath = saveFileDialog.FileName;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Uses the same report-page filter and folder as the save dialog.
        /// </summary>
        public bool PromptLoadReportPageFileName(out string filePath)
        {
            filePath = "";
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.InitialDirectory = ReportPath;
            openFileDialog.Filter = Cal.CalIO.Localizer.LOC("FIND_REPORTPAGE_FILTER");

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                filePath = openFileDialog.FileName;
                return true;
            }
            return false;
        }
        #endregion

        #region Save on Configure
        /// <summary>
        /// Saves the current workflow with its data to a unique file in the default data folder. Internally calls MakeUniquieCDFXPath to determine the file name.
        /// </summary>
        /// <param name="session">The temporary calibration whose name is used for the file name</param>
        /// <param name="savePath">[out] the path that the session was saved to upon return</param>
        /// <returns>Always true</returns>
        /// <remarks>Called by configurationUI after the configuration has successfully uploaded to the device. The configuration UI
        /// uses this function to automatically save the uploaded configuration</remarks>
        public bool SaveToDefaultDBLocation(TemporaryCalibration session, out string savePath)
        {
            // The session name only supplies the file name; the saved content is the current
            // workflow with its data. A failed save is shown to the user inside
            // SaveWorkflowToFile, but savePath is still returned.
            savePath = MakeUniquieCDFXPath(session.Name);
            SaveWorkflowToFile(savePath, true, true);
            return true;
        }

        /// <summary>
        /// Removes characters that are invalid in file names, then numbers from 1 in the CDFXS
        /// folder. For example, "Run:A" becomes "Run A" without the colon, that is "RunA", and the
        /// method tries RunA_1.cdfx, then RunA_2.cdfx, and so on until a path does not exist.
        /// </summary>
        public string MakeUniquieCDFXPath(string name)
        {
            foreach (char c in Path.GetInvalidFileNameChars())
            {
                name = name.Replace(c.ToString(), "");
            }
            string defaultPath = ((CalXMLFile)MainAppContext.ConfigManager.UsersFileInfo).AllXmlNodes["CDFXS"];
            int fileNum = 1;
            string fileName = String.Format(name + "_{0}.cdfx", fileNum);
            string defaultFilePath = Path.Combine(defaultPath, fileName);
            while (File.Exists(defaultFilePath))
            {
                fileNum++;
                fileName = String.Format(name + "_{0}.cdfx", fileNum);
                defaultFilePath = Path.Combine(defaultPath, fileName);
            }
            return defaultFilePath;//keep going until we have a unique pattern name
        }
        #endregion

        #region Licensing Validation
        /// <summary>
        /// Rechecks the current workflow and the current report separately. Each one that fails is
        /// replaced by a new empty object and the user is told, so one failing does not affect the
        /// other.
        /// </summary>
        public void ValidateLicensing()
        {
            if (InInitialLicensing)
                return;

            if (!VerifyWorkflowGUID(MainAppContext.CurrentWorkflow.GUID, MainAppContext.CurrentWorkflow.HasEnteredDesignMode, false))
            {
                MainAppContext.CurrentWorkflow = new Workflow(MainAppContext);
                UI_IUserInteraction.ShowUserMessage(Cal.CalIO.Localizer.LOC("LICENSE_WORKFLOW_UNLICENSED"), "", MessageBoxIcon.Information);
            }

            if (!VerifyWorkflowGUID(MainAppContext.CurrentReport.GUID, MainAppContext.CurrentReport.HasEnteredDesignMode, true))
            {
                MainAppContext.CurrentReport = new ReportWorkflow(MainAppContext);
                UI_IUserInteraction.ShowUserMessage(Cal.CalIO.Localizer.LOC("LICENSE_REPORT_UNLICENSED"), "", MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// A custom item (callers pass HasEnteredDesignMode) or one with a blank GUID first needs
        /// the custom-workflow or custom-report feature. Any non-blank GUID must then be in
        /// LicensedWorkflows and enabled. For example, an unedited workflow with GUID "X" passes
        /// only if "X" is listed and enabled. A blank GUID with the custom feature allowed returns
        /// true without a list lookup.
        /// </summary>
        private bool VerifyWorkflowGUID(string guid, bool isCustom, bool isReport)
        {
            bool hasGUID = !string.IsNullOrWhiteSpace(guid);
            
            if((isCustom)|| (!hasGUID))
            {
                if (!isReport)
                {
                    if (!MainAppContext.LicensedFeatures.CurrentPermissions.Features.AllowCustomWorkflow)
                        return false;
                }
                else if (!MainAppContext.LicensedFeatures.CurrentPermissions.Features.AllowCustomReport)
                    return false;
            }
                

            if (hasGUID)
            {
                // Reports are looked up in the same LicensedWorkflows table as workflows.
                if (MainAppContext.LicensedFeatures.CurrentPermissions.Workflows.LicensedWorkflows.Keys.Contains(guid))
                {
                    if (!MainAppContext.LicensedFeatures.CurrentPermissions.Workflows.LicensedWorkflows[guid].Enabled)
                        return false;
                }
                else
                {
                    return false;
                }
            }
            return true;
        }
        #endregion
    }
}
