/*
 * Supplies the WPF side of the workflow layer's UI provider. Factory methods create each dialog
 * and editor window. Cursor methods translate between Windows Forms and WPF cursors on the
 * application's main window. Image helpers load default button images and convert between byte
 * arrays and WPF bitmaps. MainWindow and HardwareUI stay null until SetMainUI is called with the
 * main window.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace CalUI
{
	public class WPF_UI_Provider : CalMAN_Workflow.IUI_Provider
	{
		/// <summary>
		/// Stores both the window and its HardwarePanels, so the main UI and hardware status UI
		/// come from the same window.
		/// </summary>
		public void SetMainUI(Window1 mainWindow)
		{
			this.MainWindow = mainWindow;

			this.HardwareUI = mainWindow.HardwarePanels;
		}

		/// <summary>
		/// Each factory method returns a new instance on every call; none is cached or shown here.
		/// </summary>
		public CalMAN_Workflow.IWorkflowStatusSplash NewWorkflowSplash()
		{
			return new WorkflowStatusSplash();
		}

		public CalMAN_Workflow.IUserFieldEditor NewUserFieldEditor()
		{
			UserFieldEditor win = new UserFieldEditor();

			return win;
		}

		public CalMAN_Workflow.IReportSourcesEditor NewReportSourcesEditor(CalMAN_Workflow.ReportSourcesManager manager)
		{
			return new ReportSourcesEditor(manager);
		}

		public CalMAN_Workflow.ISourceSelector NewSourceSelector(CalMAN_Workflow.Workflow parentWorkflow, Cal.CalIO.IContextInfo[] selectedContexts, CalMAN_Workflow.DataSourceMode selectMode)
		{
			return new SourceSelector(parentWorkflow, selectedContexts, selectMode);
		}

		public CalMAN_Workflow.IReportImportWindow NewReportImportWindow()
		{
			return new ReportImportWindow();
		}

		public CalMAN_Workflow.IPromptTitleConfirm NewPromptTitleConfirm()
		{
			return new PromptTitleConfirm();
		}

	public CalMAN_Workflow.IWorkflowImageEditor NewWorkflowImageEditor(CalMAN_Workflow.WorkflowBase workflowParent)
	{
		return new WorkflowImageEditor(workflowParent);
	}

	public CalMAN_Workflow.IPassFailStatementEditor NewPassFailStetementEditor(CalMAN_Workflow.ILogicComponent statement, CalMAN_Workflow.ChildWindowBaseVM statementContext)
	{
		return new PassFailStatementEditor(statement, statementContext);
	}

	public CalMAN_Workflow.IProfileModeChangePrompt NewProfileModeChangePrompt()
	{
		return new ProfileModeChangeWindow();
	}

	public CalMAN_Workflow.IDataExportTool NewDataExportTool(CalMAN_Workflow.DataHistory history, CalMAN_Workflow.AppContext context)
	{
		return new DataExportTool(history, context);
	}

	public CalMAN_Workflow.IActionCreator NewActionCreator(CalMAN_Workflow.AppContext appContext, string actionString)
	{
		return new ActionCreator(appContext, actionString);
	}

	public CalMAN_Workflow.ILogicActionCreator NewLogicActionCreator()
	{
		return new LogicActionCreator();
	}

    #region ApplicationCursorSet
        /// <summary>
        /// Arrow is turned into null, which clears the window's cursor so it falls back to its
        /// default. Cursors other than Arrow and WaitCursor make Get_WPF_Cursor throw.
        /// </summary>
        public void SetApplicationCursor(System.Windows.Forms.Cursor cursor)
        {
            Window main_window = System.Windows.Application.Current.MainWindow;

            if (main_window != null)
            {
                var my_crsr = Get_WPF_Cursor(cursor);

                if (my_crsr == System.Windows.Input.Cursors.Arrow)
                {
                    my_crsr = null;
                }

                main_window.Cursor = my_crsr;
            }
        }


        /// <summary>
        /// Returns Arrow when there is no main window; a null window cursor, as
        /// SetApplicationCursor stores for Arrow, also maps back to Arrow.
        /// </summary>
        public System.Windows.Forms.Cursor GetApplcationCursor()
        {
            Window main_window = System.Windows.Application.Current.MainWindow;

            if (main_window != null)
            {
                return Get_Forms_Cursor(main_window.Cursor);
            }
            else
            {
                return System.Windows.Forms.Cursors.Arrow;
            }
        }
    #endregion

    #region ImageConversions

		/// <summary>
		/// The name is the localized text of the enum value's name. Only unlisted image types
		/// return false, with an empty name. Listed types return true even if loading fails, in
		/// which case imageData is left empty.
		/// </summary>
		public bool GetDefaultImage(CalMAN_Workflow.WorkflowImageTypes imageType, out byte[] imageData, out string name)
		{
            name = Cal.CalIO.Localizer.LOC(imageType.ToString());
			imageData = new byte[0];

			Uri imageUri = null;

			string imageFileName = null;

			switch (imageType)
			{
				case CalMAN_Workflow.WorkflowImageTypes.BUTTON_DEFAULT:
					imageFileName = "Button.png";
					break;
				case CalMAN_Workflow.WorkflowImageTypes.EMPTY_LEFT:
					imageFileName = "Empty-Left-Button.png";
					break;
				case CalMAN_Workflow.WorkflowImageTypes.EMPTY_RIGHT:
					imageFileName = "Empty-Right-Button.png";
					break;
				case CalMAN_Workflow.WorkflowImageTypes.METER_READALL:
					imageFileName = "Read_All.png";
					break;
				// Every Read_All state variant maps to the same image file as METER_READALL.
				case CalMAN_Workflow.WorkflowImageTypes.Read_All_Selected:
					imageFileName = "Read_All.png";
					break;
				case CalMAN_Workflow.WorkflowImageTypes.Read_All_Selected_Highlight:
					imageFileName = "Read_All.png";
					break;
				case CalMAN_Workflow.WorkflowImageTypes.Read_All_Highlight:
					imageFileName = "Read_All.png";
					break;
				case CalMAN_Workflow.WorkflowImageTypes.METER_READCONTINUOUS:
					imageFileName = "Continuous.png";
					break;
				case CalMAN_Workflow.WorkflowImageTypes.METER_READSINGLE:
					imageFileName = "Read.png";
					break;
				// Every Read_Patch state variant shares the single-read image.
				case CalMAN_Workflow.WorkflowImageTypes.Read_Patch_Highlight:
					imageFileName = "Read.png";
					break;
				case CalMAN_Workflow.WorkflowImageTypes.Read_Patch_Selected:
					imageFileName = "Read.png";
					break;
				case CalMAN_Workflow.WorkflowImageTypes.Read_Patch_Selected_Highlight:
					imageFileName = "Read.png";
					break;
				case CalMAN_Workflow.WorkflowImageTypes.METER_STOP:
					imageFileName = "Stop.png";
					break;
				case CalMAN_Workflow.WorkflowImageTypes.HELP:
					imageFileName = "HelpButton.png";
					break;
				case CalMAN_Workflow.WorkflowImageTypes.DISPLAY_COMMIT:
					imageFileName = "Commit.png";
					break;
				case CalMAN_Workflow.WorkflowImageTypes.DISPLAY_AUTOCAL:
					imageFileName = "Autocal.png";
					break;
				case CalMAN_Workflow.WorkflowImageTypes.WORKFLOW_NEXT:
					imageFileName = "FWD.png";
					break;
				case CalMAN_Workflow.WorkflowImageTypes.WORKFLOW_PREVIOUS:
					imageFileName = "BCK.png";
					break;
				case CalMAN_Workflow.WorkflowImageTypes.COMPANY_LOGO:
					imageFileName = "pelmeza.png";
					break;
				case CalMAN_Workflow.WorkflowImageTypes.Delete:
					imageFileName = "delete.png";
					break;
				// Editor has no file, so imageData stays empty and the method still returns true.
				case CalMAN_Workflow.WorkflowImageTypes.Editor:
					imageUri = null;
					break;
				default:
					name = string.Empty;
					return false;
			}

			try
			{
				if (imageFileName != null)
				{

				    // An image in an images folder under the current working directory takes
				    // priority over the copy embedded in the assembly.
				    string path = System.IO.Path.Combine("images", imageFileName);

				    if (System.IO.File.Exists(path))
				    {
				        imageData = System.IO.File.ReadAllBytes(System.IO.Path.GetFullPath(path));
				    }
				    else
				    {
				        // Otherwise the embedded resource is loaded from the CalUI assembly
				        // through a pack URI.
				        imageUri = new Uri(string.Format("pack://application:,,,/CalUI;component/images/{0}", imageFileName));

				        var streamResource = System.Windows.Application.GetResourceStream(imageUri);

				        // The buffer is sized from the resource stream's length and filled from
				        // offset zero.
				        imageData = new byte[streamResource.Stream.Length];

				        streamResource.Stream.Read(imageData, 0, (int)streamResource.Stream.Length);
				    }
				}
			}
			catch
			{
				// Any exception while reading the file or resource, such as a missing embedded
				// resource, yields an empty array instead of propagating.
				imageData = new byte[0];
			}
			return true;
		}

		public object ConvertToUI_Image(byte[] imageData)
		{
			return Util.GetBitmapSource(imageData);
		}

        /// <summary>
        /// Encodes a BitmapSource as a single-frame PNG; any other object, including null, yields
        /// an empty array.
        /// </summary>
        public byte[] ConvertUI_ImageToBytes(object nativeImage)
        {
            byte[] result = new byte[0];

            BitmapSource img = nativeImage as BitmapSource;


            if (img != null)
            {
                PngBitmapEncoder encoder = new PngBitmapEncoder();
                
                encoder.Frames.Add(BitmapFrame.Create(img));

                using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
                {
                    encoder.Save(ms);

                    result = ms.ToArray();
                }
            }

            return result;
        }

		#endregion

		/// <summary>
		/// Asks the current WPF application to shut down and reports true regardless of the
		/// outcome.
		/// </summary>
		public bool ShutDownUI()
		{
			System.Windows.Application.Current.Shutdown();

			return true;
		}

		/// <summary>
		/// Only Arrow and WaitCursor are recognized; any other cursor throws.
		/// </summary>
		public static System.Windows.Input.Cursor Get_WPF_Cursor(System.Windows.Forms.Cursor inputCursor)
		{
			if (inputCursor == System.Windows.Forms.Cursors.Arrow)
			{
				return System.Windows.Input.Cursors.Arrow;
			}
			else if (inputCursor == System.Windows.Forms.Cursors.WaitCursor)
			{
				return System.Windows.Input.Cursors.Wait;
			}
			throw new Exception("Could not match cursor type");
		}

		/// <summary>
		/// Null is treated like Arrow, which matches SetApplicationCursor storing null for Arrow.
		/// Wait maps to WaitCursor, and anything else throws.
		/// </summary>
		public static System.Windows.Forms.Cursor Get_Forms_Cursor(System.Windows.Input.Cursor inputCursor)
		{
			if (inputCursor == System.Windows.Input.Cursors.Arrow || inputCursor == null)
			{
				return System.Windows.Forms.Cursors.Arrow;
			}
			else if (inputCursor == System.Windows.Input.Cursors.Wait)
			{
				return System.Windows.Forms.Cursors.WaitCursor;
			}
			throw new Exception("Could not match cursor type");
		}

		public CalMAN_Workflow.IMainUI MainWindow
		{
			get;
			private set;
		}

		public CalMAN_Workflow.IHardwaresStatusUI HardwareUI
		{
			get;
			private set;
		}

		/// <summary>
		/// A null bitmap returns null instead of being passed to Util.BitmapSource.
		/// </summary>
		public object ConvertBitmapToNativeImage(System.Drawing.Bitmap image)
		{
			if (image != null)
			{
				return Util.BitmapSource(image);
			}
			return null;
		}

		/// <summary>
		/// Hands the settings object straight to the new setup window.
		/// </summary>
		public CalMAN_Workflow.IAutoCalSetupWindow NewAutoCalSetupWindow(CalMAN_Workflow.MasterAutoCalSetting settings)
		{
			var win = new AutoCalSetupWindow(settings);

			return win;
		}
	}
}
