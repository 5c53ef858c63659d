/*
 * Carries out data-set commands against the action's CalContext, after parsing the command into a
 * DataSetActions value. The first parameter, if any, is kept as param1, which defaults to an empty
 * string. Nothing runs when the action has no CalContext. Export, ECDIS export and run-type
 * changes go through CalUISync.Instance.DoSendSync_, while the cube ramp and clear cases run on
 * the calling thread.
 */
using Cal.CalIO;
using System.Windows.Forms;

namespace CalMAN_Workflow
{
    public class DatasetActionAgent : ActionBase
    {
        public static void ExecuteDataSetCommand(IAppAction action)
        {
            DataSetActions actionEnum;
            Utility.EnumTryParse<DataSetActions>(action.Command, out actionEnum);
            CalContext IO_Context = action.IO_Context;
            string param1 = "";
            if (action.Parameters.Length > 0)
            {
                param1 = action.Parameters[0];
            }
            if (IO_Context != null)
            {
                switch (actionEnum)
                {
                    case DataSetActions.EXPORT:
                        CalUISync.Instance.DoSendSync_((x) =>
                        {
                            // TryFindIndex locates this context in the workflow as category,
                            // layout and history indexes. The export tool opens modally only when
                            // that history entry is a DataHistory.
                            if (action.CurrentAppContext.CurrentWorkflow.TryFindIndex(IO_Context,out WorkflowContextIndex indexsPosition))
                            {
                                if (action.CurrentAppContext.CurrentWorkflow.LayoutCategories[indexsPosition.Index1].Layouts[indexsPosition.Index2].History[indexsPosition.Index3] is DataHistory dataHistoryProduct)
                                {
                                    IDataExportTool dialogWin = UI_Provider.NewDataExportTool(dataHistoryProduct, action.CurrentAppContext);
                                    dialogWin.ShowDialog();
                                }
                            }
                        });
                        return;
                    case DataSetActions.EXPORT_ECDIS_MAP:
                        CalUISync.Instance.DoSendSync_((x) =>
                        {
                            ECDIS_Save.PromptECDIS_Export(IO_Context, IO_Context.Data.ColorCheckerData);
                        });
                        break;
                    case DataSetActions.SetCubeRamp:
                        // param1 must name a GamutColor; otherwise the cube data is left as it
                        // was.
                        if (Utility.EnumTryParse(param1, out GamutColor color1))
                        {
                            IO_Context.Data.CubeData.SetToRamp(color1);
                        }
                        return;
                    case DataSetActions.SetRunType:
                        // The run type is parsed on the calling thread but applied to the
                        // AppContext inside the UI call.
                        if (Utility.EnumTryParse(param1, out RunType runType1))
                        {
                            CalUISync.Instance.DoSendSync_((x) =>
                            {
                                action.CurrentAppContext.SetRunType(runType1);
                            });
                        }
                        break;
                    case DataSetActions.Clear:
                        action.IO_Context.ClearData();
                        break;
                    default:
                        break;
                }
            }

        }
    }
}
