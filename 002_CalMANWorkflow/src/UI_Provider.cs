using System;
using System.Drawing;
using System.Windows.Forms;
using Cal.CalIO;

namespace CalMAN_Workflow
{
    /// <summary>
    /// Static entry to the UI that the application sets at start-up; each call is passed to
    /// Provider.
    /// </summary>
    public static class UI_Provider
    {
        /// <summary>
        /// Must be set before any other member is used. Every member dereferences it, so a null
        /// Provider throws NullReferenceException.
        /// </summary>
        public static IUI_Provider Provider { get; set; }

        public static IWorkflowStatusSplash NewWorkflowSplash()
        {
            return Provider.NewWorkflowSplash();
        }

        public static IUserFieldEditor NewUserFieldEditor()
        {
            return Provider.NewUserFieldEditor();
        }

        public static IReportSourcesEditor NewReportSourcesEditor(ReportSourcesManager manager)
        {
            return Provider.NewReportSourcesEditor(manager);
        }

        public static ISourceSelector NewSourceSelector(Workflow parentWorkflow, IContextInfo[] selectedContexts, DataSourceMode selectMode)
        {
            return Provider.NewSourceSelector(parentWorkflow, selectedContexts, selectMode);
        }

        public static IReportImportWindow NewReportImportWindow()
        {
            return Provider.NewReportImportWindow();
        }

        public static IPromptTitleConfirm NewPromptTitleConfirm()
        {
            return Provider.NewPromptTitleConfirm();
        }

        public static IWorkflowImageEditor NewWorkflowImageEditor(WorkflowBase workflowParent)
        {
            return Provider.NewWorkflowImageEditor(workflowParent);
        }

        public static IPassFailStatementEditor NewPassFailStetementEditor(ILogicComponent statement, ChildWindowBaseVM statementContext)
        {
            return Provider.NewPassFailStetementEditor(statement, statementContext);
        }

        public static IDataExportTool NewDataExportTool(DataHistory history, AppContext context)
        {
            return Provider.NewDataExportTool(history, context);
        }

        public static IActionCreator NewActionCreator(AppContext appContext, String actionString)
        {
            return Provider.NewActionCreator(appContext, actionString);
        }

        public static ILogicActionCreator NewLogicActionCreator()
        {
            return Provider.NewLogicActionCreator();
        }

        public static IAutoCalSetupWindow NewAutoCalSetupWindow(MasterAutoCalSetting settings)
        {
            return Provider.NewAutoCalSetupWindow(settings);
        }

        public static IProfileModeChangePrompt NewProfileModeChangePrompt()
        {
            return Provider.NewProfileModeChangePrompt();
        }

        public static void SetApplicationCursor(Cursor cursor)
        {
            Provider.SetApplicationCursor(cursor);
        }

        /// <summary>
        /// This calls the provider's GetApplcationCursor; the public name here differs from it.
        /// </summary>
        public static Cursor GetApplicationCursor()
        {
            return Provider.GetApplcationCursor();
        }

        /// <summary>
        /// Read through Provider on every access, so replacing Provider changes what MainWindow and
        /// HardwareUI return.
        /// </summary>
        public static IMainUI MainWindow
        {
            get { return Provider.MainWindow; }
        }

        public static IHardwaresStatusUI HardwareUI
        {
            get { return Provider.HardwareUI; }
        }

        /// <summary>
        /// Images pass as Object, so callers need no UI types. The object is whatever Provider
        /// makes, and it is the kind ConvertUI_ImageToBytes takes back.
        /// </summary>
        public static Object ConvertToUI_Image(Byte[] imageData)
        {
            return Provider.ConvertToUI_Image(imageData);
        }

        public static Object ConvertBitmapToNativeImage(Bitmap image)
        {
            return Provider.ConvertBitmapToNativeImage(image);
        }

        public static Byte[] ConvertUI_ImageToBytes(Object nativeImage)
        {
            return Provider.ConvertUI_ImageToBytes(nativeImage);
        }

        /// <summary>
        /// The result is Provider's own; it is passed on unchanged.
        /// </summary>
        public static Boolean ShutDownUI()
        {
            return Provider.ShutDownUI();
        }
    }
}
