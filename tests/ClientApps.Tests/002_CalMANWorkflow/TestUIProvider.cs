using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using Cal.CalIO;
using CalMAN_Workflow;
using AppContext = CalMAN_Workflow.AppContext;

namespace ClientApps.Tests.CalMAN_Workflow
{
    /// <summary>
    /// The tests' own UI for 002: images are System.Drawing images, and the default image of a
    /// type is a 2x2 PNG whose grey level is the type's number. Dialogs are not offered.
    /// </summary>
    public class TestUIProvider : IUI_Provider
    {
        private Cursor cursor;

        public static byte[] Png(Color color, int width, int height)
        {
            using (Bitmap bitmap = new Bitmap(width, height))
            using (MemoryStream stream = new MemoryStream())
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.Clear(color);
                }
                bitmap.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }

        public bool GetDefaultImage(WorkflowImageTypes imageType, out byte[] imageData, out string name)
        {
            imageData = Png(Color.FromArgb((int)imageType, (int)imageType, (int)imageType), 2, 2);
            name = imageType.ToString();
            return true;
        }

        public object ConvertToUI_Image(byte[] imageData)
        {
            return imageData == null ? null : Image.FromStream(new MemoryStream(imageData));
        }

        public object ConvertBitmapToNativeImage(Bitmap image)
        {
            return image;
        }

        public byte[] ConvertUI_ImageToBytes(object nativeImage)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                ((Image)nativeImage).Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }

        public void SetApplicationCursor(Cursor cursor) { this.cursor = cursor; }
        public Cursor GetApplcationCursor() { return cursor; }
        public IMainUI MainWindow { get { return null; } }
        public IHardwaresStatusUI HardwareUI { get { return null; } }
        public bool ShutDownUI() { return true; }
        public IWorkflowStatusSplash NewWorkflowSplash() { return new TestSplash(); }
        public IUserFieldEditor NewUserFieldEditor() { throw new NotSupportedException(); }
        public IReportSourcesEditor NewReportSourcesEditor(ReportSourcesManager manager) { throw new NotSupportedException(); }
        public ISourceSelector NewSourceSelector(Workflow parentWorkflow, IContextInfo[] selectedContexts, DataSourceMode selectMode) { throw new NotSupportedException(); }
        public IReportImportWindow NewReportImportWindow() { throw new NotSupportedException(); }
        public IPromptTitleConfirm NewPromptTitleConfirm() { throw new NotSupportedException(); }
        public IWorkflowImageEditor NewWorkflowImageEditor(WorkflowBase workflowParent) { throw new NotSupportedException(); }
        public IPassFailStatementEditor NewPassFailStetementEditor(ILogicComponent statement, ChildWindowBaseVM statementContext) { throw new NotSupportedException(); }
        public IDataExportTool NewDataExportTool(DataHistory history, AppContext context) { throw new NotSupportedException(); }
        public IActionCreator NewActionCreator(AppContext appContext, string actionString) { throw new NotSupportedException(); }
        public ILogicActionCreator NewLogicActionCreator() { throw new NotSupportedException(); }
        public IAutoCalSetupWindow NewAutoCalSetupWindow(MasterAutoCalSetting settings) { throw new NotSupportedException(); }
        public IProfileModeChangePrompt NewProfileModeChangePrompt() { throw new NotSupportedException(); }
    }
}
