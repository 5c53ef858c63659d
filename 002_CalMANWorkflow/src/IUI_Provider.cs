using System;
using System.Windows.Forms;
using Cal.CalIO;
using System.Drawing;

namespace CalMAN_Workflow
{
    /// <summary>
    /// Exposes a number of display properties and methods used by the underlying runtime system to recieve target native user interface windows or objects
    /// </summary>
    /// <remarks>New windows or UI components can be created using the method requests like <see cref="IUI_Provider.NewPromptTitleConfirm()"/>.</remarks>
    public interface IUI_Provider
    {
        /// <summary>
        /// Factory methods each return a new UI object, so the caller owns it and shows it.
        /// </summary>
        IWorkflowStatusSplash NewWorkflowSplash();

        IUserFieldEditor NewUserFieldEditor();

        /// <summary>
        /// The editor works on the manager that is passed in.
        /// </summary>
        IReportSourcesEditor NewReportSourcesEditor(ReportSourcesManager manager);

        /// <summary>
        /// Contexts that are already selected are passed in to preselect them; the mode limits how
        /// many can be chosen.
        /// </summary>
        ISourceSelector NewSourceSelector(Workflow parentWorkflow, IContextInfo[] selectedContexts, DataSourceMode selectMode);

        IReportImportWindow NewReportImportWindow();

        IPromptTitleConfirm NewPromptTitleConfirm();

        IWorkflowImageEditor NewWorkflowImageEditor(WorkflowBase workflowParent);

        /// <summary>
        /// Edits the given statement within the context of its owning view model.
        /// </summary>
        IPassFailStatementEditor NewPassFailStetementEditor(ILogicComponent statement, ChildWindowBaseVM statementContext);

        /// <summary>
        /// Exports the given history using the application context.
        /// </summary>
        IDataExportTool NewDataExportTool(DataHistory history, AppContext context);

        IActionCreator NewActionCreator(AppContext appContext, String actionString);

        ILogicActionCreator NewLogicActionCreator();

        /// <summary>
        /// The window edits the given settings object, which AutoCalSettings then returns.
        /// </summary>
        IAutoCalSetupWindow NewAutoCalSetupWindow(MasterAutoCalSetting settings);

        IProfileModeChangePrompt NewProfileModeChangePrompt();

        /// <summary>
        /// Cursor for the whole application, such as a wait cursor during long work.
        /// </summary>
        void SetApplicationCursor(Cursor cursor);

        /// <summary>
        /// The misspelling GetApplcationCursor is part of the method name, so callers must use it
        /// as written.
        /// </summary>
        Cursor GetApplcationCursor();

        /// <summary>
        /// Gets a reference to the system's main <see cref="IMainUI"/> reference, which can provide the panels for selection and properties
        /// </summary>
        IMainUI MainWindow { get; }

        /// <summary>
        /// Hardware status UI, used to open flyouts.
        /// </summary>
        IHardwaresStatusUI HardwareUI { get; }

        /// <summary>
        /// Requests the contexts of the application to get a default image as a byte array.
        /// </summary>
        /// <param name="imageType">The <see cref="WorkflowImageTypes"/> default to request</param>
        /// <param name="imageData">An output byte array with the default image</param>
        /// <param name="name">The name of the default image if the request was successful</param>
        /// <returns>Returns True if the resource was found and hydrated correctly, False otherwise</returns>
        Boolean GetDefaultImage(WorkflowImageTypes imageType, out Byte[] imageData, out String name);

        /// <summary>
        /// Requests the context to convert a byte array to it;s native image type (for hydration)
        /// </summary>
        /// <param name="imageData">The image data to convert to native image</param>
        /// <returns>Returns an <see cref="Object"/> reference to the native image.</returns>
        Object ConvertToUI_Image(Byte[] imageData);

        /// <summary>
        /// Converts a bitmap to the target native image
        /// </summary>
        /// <param name="image">The <see cref="Bitmap"/> to convert</param>
        /// <returns>Returns the native conversion of the bitmap </returns>
        Object ConvertBitmapToNativeImage(Bitmap image);

        /// <summary>
        /// Requests the contexts of the application to convert a native UI image to a byte array to save or persist the contents
        /// </summary>
        /// <param name="nativeImage">A handle of the native image</param>
        /// <returns>Returns a byte array representing the native image</returns>
        Byte[] ConvertUI_ImageToBytes(Object nativeImage);

        /// <summary>
        /// Shuts down the UI provider that is attached to this context
        /// </summary>
        /// <returns>Returns True if shutdown was successfull, False otherwise</returns>
        Boolean ShutDownUI();
    }
}
