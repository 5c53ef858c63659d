/*
 * Runs workflow commands on the UI through CalUISync. ExecuteWorkflowCommand parses the command
 * word and sends DoEexecuteAction across. DoEexecuteAction either chooses a layout to select at
 * the end, or acts directly on history tabs, files, displays, user fields or design mode.
 */
using System.IO;
using Cal.CalDB;
using Cal.CalIO;

namespace CalMAN_Workflow
{
  public class WorkflowActionAgent : ActionBase
  {

    public static void ExecuteWorkflowCommand(IAppAction action)
    {
      WorkflowActions workflowAction;
      // An unknown command word returns before anything is sent to the UI.
      if (!Utility.EnumTryParse<WorkflowActions>(action.Command, out workflowAction))
      {
        return;
      }

      AppContext theAppContext = action.CurrentAppContext;
      CalUISync.Instance.DoSendSync_(param0 => { DoEexecuteAction(action, workflowAction, theAppContext); });
    }

    private static void DoEexecuteAction(IAppAction action, WorkflowActions workflowAction, AppContext theAppContext)
    {
      // The selected layout is read for every action, even though only the tab cases use it. The
      // workflow must therefore have a selected category.
      var currentLayout = action.CurrentAppContext.CurrentWorkflow.SelectedCategory.SelectedLayout;

      LayoutReportBase layoutToUse = null;


      switch (workflowAction)
      {
        case WorkflowActions.PREVIOUS:
          // PREVIOUS and NEXT only choose the layout. Selecting it is left to the end of the
          // method.
          layoutToUse = theAppContext.CurrentWorkflow.GetPreviousLayout(theAppContext.CurrentWorkflow.SelectedCategory.SelectedLayout);
          break;
        case WorkflowActions.NEXT:
          layoutToUse = theAppContext.CurrentWorkflow.GetNextLayout(theAppContext.CurrentWorkflow.SelectedCategory.SelectedLayout);
          break;
        case WorkflowActions.NextTab:
            SetHistoryTab(currentLayout, currentLayout.GetNextDataHistory());
          break;
        case WorkflowActions.PreviousTab:
            SetHistoryTab(currentLayout, currentLayout.GetPreviousDataHistory());
          break;
        case WorkflowActions.NAMED:
          // NAMED needs exactly two parameters, both passed to FindNamedLayout. Any other count
          // selects nothing.
          if (action.Parameters.Length == 2)
          {
            layoutToUse = theAppContext.CurrentWorkflow.FindNamedLayout(action.Parameters[0], action.Parameters[1]);
          }
          break;
        case WorkflowActions.LOAD:
          if (action.Parameters.Length > 0)
          {
            // The file name is resolved against the workflow folder. Path.Combine returns the
            // parameter itself if it is already a rooted path.
            string pathOfWorkflow = Path.Combine(theAppContext.WFLoadSave.WorkflowPath, action.Parameters[0]);
            theAppContext.LoadWorkFlowFromFile(pathOfWorkflow, WorkflowSaveRestoreTypes.WorkflowOnly);
          }
          break;
        case WorkflowActions.SAVE_DATA:
          theAppContext.ShowSaveCalibration();
          break;
        case WorkflowActions.SAVE_DATA_NOPROMPT:
          theAppContext.SaveActiveCal();
          break;
        case WorkflowActions.CLEAR_DATA:
          theAppContext.CurrentWorkflow.ClearData();
          break;
        case WorkflowActions.GENERATE_REPORT:
          theAppContext.CurrentWorkflow.ReportsManager.ImportData();
          break;
        case WorkflowActions.NEXT_WORKSTATION_DISPLAY:
          IWorkstation workstation = theAppContext.ActiveCalibrationSession.Workstation;
          IDisplays currentDisplay = workstation.SelectedDisplay;
          // The selection moves one display forward and does not wrap. With 3 displays, index 1
          // becomes 2, and at index 2 nothing changes. If the selected display is not in the list,
          // IndexOf gives -1 and display 0 is chosen.
          int indexOf = workstation.Displays.IndexOf(currentDisplay);

          if (indexOf < workstation.Displays.Count - 1)
          {
            indexOf++;
            workstation.SelectedDisplay = workstation.Displays[indexOf];
            theAppContext.ActiveCalibrationSession.Display = workstation.SelectedDisplay;
          }
          break;
        case WorkflowActions.GET_LAYOUT_HELP:
          // The active element is set before the help request.
          theAppContext.ActiveElement = theAppContext.CurrentWorkflow.SelectedCategory.SelectedLayout;
          theAppContext.MakeChildWindowRequest(null, ChildWindowRequestType.HelpRequest);
          break;
        case WorkflowActions.TOGGLE_DESIGN_MODE:
          theAppContext.DesignMode.IsRequested = !theAppContext.DesignMode.IsRequested;
          break;
        case WorkflowActions.SetUserField:
          if (action.Parameters.Length == 2)
          {
            theAppContext.CurrentWorkflow.UserFieldSource.TrySetField(action.Parameters[0], action.Parameters[1]);
          }
          break;
        default:
          break;
      }
      // Selection happens only when a layout was found. A null result from the Get or Find calls
      // leaves the current layout selected.
      if (layoutToUse != null)
      {
        layoutToUse._Select();
      }
    }

      /// <summary>
      /// A null tab, such as when there is no next or previous history page, leaves the selected
      /// history unchanged.
      /// </summary>
      private static void SetHistoryTab(Layout layout, DataHistoryReportPageBase tab)
      {
          if (tab != null)
              layout.SelectedHistory = tab;
      }
  }
}
