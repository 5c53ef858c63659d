/*
 * Carries out application-shell commands by parsing the command text into an
 * ApplicationShellActions value and running the whole switch inside one
 * CalUISync.Instance.DoSendSync_ delegate. Every panel, dialog and settings change therefore
 * happens within that single UI call. Parameters arrive as strings in action.Parameters and are
 * parsed per case into integers or enum values. The find cases that take optional parameters fall
 * back to a parameterless overload when parsing fails. GetConnectionMethod turns a connection
 * argument into a ConnectionMethod for the find-source and find-display dialogs. The panel, flyout
 * and find cases act only when the current AppContext is non-null.
 */
using System;
using Cal.CalIO;

namespace CalMAN_Workflow
{
    internal class ApplicationShellAgent : ActionBase
    {
        public static void ExecuteApplicationShellCommand(IAppAction action)
        {
            ApplicationShellActions actionEnum;

            Utility.EnumTryParse<ApplicationShellActions>(action.Command, out actionEnum);
            // windowShell is the current AppContext and serves as the guard for the UI work in the
            // cases below.
            AppContext windowShell = action.CurrentAppContext;
            AppContext appContext = action.CurrentAppContext;
            // The main window and hardware status UI are read from UI_Provider before the delegate
            // runs, and are captured for use inside it.
            IMainUI MainWindow = UI_Provider.MainWindow;
            IHardwaresStatusUI HardwareTabs = UI_Provider.HardwareUI;
            // A return inside this delegate leaves only the delegate, so in the find cases it acts
            // like a break that also skips the fallback call.
            CalUISync.Instance.DoSendSync_((x) =>
            {
                   switch (actionEnum)
                   {
                       // The seven open cases either show a side panel on the main window or set
                       // the hardware flyout to meter, meter calibration, source, display or DDC.
                       case ApplicationShellActions.OpenLeftPanel:
                           if (windowShell != null)
                           {
                               MainWindow.ShowMenuPanel(true);
                           }
                           break;
                       case ApplicationShellActions.OpenRightPanel:
                           if (windowShell != null)
                           {
                               MainWindow.ShowPropertiesPanel(true);
                           }
                           break;
                       case ApplicationShellActions.OpenMeterPanel:
                           if (windowShell != null)
                           {
                               HardwareTabs.SetFlyOut(HardwareFlyoutType.Meter);
                           }
                           break;
                       case ApplicationShellActions.OpenMeterInitPanel:
                           if (windowShell != null)
                           {
                               HardwareTabs.SetFlyOut(HardwareFlyoutType.MeterCal);
                           }
                           break;
                       case ApplicationShellActions.OpenSourcePanel:
                           if (windowShell != null)
                           {
                               HardwareTabs.SetFlyOut(HardwareFlyoutType.Source);
                           }
                           break;
                       case ApplicationShellActions.OpenDisplayPanel:
                           if (windowShell != null)
                           {
                               HardwareTabs.SetFlyOut(HardwareFlyoutType.Display);
                           }
                           break;
                       case ApplicationShellActions.OpenDisplayDDCPanel:
                           if (windowShell != null)
                           {
                               HardwareTabs.SetFlyOut(HardwareFlyoutType.DDC);
                           }
                           break;
                       // The right panel type is set to settings before the panel is shown. A
                       // first parameter naming a PreferencesPanelModes value also selects the
                       // config page; a missing or unparsable one leaves the current mode.
                       case ApplicationShellActions.ShowConfig:
                           if (windowShell != null)
                           {
                               MainWindow.RightPanelType = SidePanelType.SETTINGS;
                               PreferencesPanelModes configMode;
                               if (action.Parameters.Length > 0)
                               {
                                   if (Utility.EnumTryParse(action.Parameters[0], out configMode))
                                   {
                                       MainWindow.ConfigPanel.PanelMode = configMode;
                                   }
                               }
                               MainWindow.ShowPropertiesPanel(true);
                           }
                           break;
                       // Same order as ShowConfig, with the right panel switched to help instead.
                       case ApplicationShellActions.ShowHelp:
                           if (windowShell != null)
                           {
                               MainWindow.RightPanelType = SidePanelType.HELP;
                               MainWindow.ShowPropertiesPanel(true);
                           }
                           break;
                       // Needs a first parameter that parses as an integer, which is passed as the
                       // topic ID to the static help object on AppContext. Anything else is
                       // ignored, and no AppContext null check applies here.
                       case ApplicationShellActions.OpenHelpTopic:
                           if (action.Parameters.Length > 0 && action.Parameters[0] != null)
                           {
                               if (int.TryParse(action.Parameters[0], out int textControlID))
                               {
                                   AppContext.RoboHelp.OpenHelpTopic(textControlID);
                               }
                           }
                           break;
                       // Closes the left menu panel when an AppContext is present.
                       case ApplicationShellActions.CloseLeftPanel:
                           if (windowShell != null)
                           {
                               if (windowShell != null)
                               {
                                   MainWindow.CloseLeftPanel();
                               }
                           }
                           break;
                       case ApplicationShellActions.CloseRightPanel:
                           if (windowShell != null)
                           {
                               MainWindow.CloseRightPanel();
                           }
                           break;
                       // The pattern window is opened through the AppContext itself rather than
                       // through the main window.
                       case ApplicationShellActions.OpenPatternWindow:
                           if (windowShell != null)
                           {
                               windowShell.ShowPatternWindow();
                           }
                           break;
                       // The edit and new cases call the current AppContext directly, without the
                       // windowShell check used by the panel cases.
                       case ApplicationShellActions.EditCalibration:
                           action.CurrentAppContext.EditCalibration();
                           break;
                       case ApplicationShellActions.EditCurrentIdentity:
                           action.CurrentAppContext.EditCurrentIdentity();
                           break;
                       case ApplicationShellActions.EditCurrentCalibrator:
                           action.CurrentAppContext.EditCurrentCalibrator();
                           break;
                       case ApplicationShellActions.EditCurrentClient:
                           action.CurrentAppContext.EditCurrentClient();
                           break;
                       case ApplicationShellActions.EditCurrentLocation:
                           action.CurrentAppContext.EditCurrentLocation();
                           break;
                       case ApplicationShellActions.EditCurrentDisplaySystem:
                           action.CurrentAppContext.EditCurrentDisplaySystem();
                           break;
                       case ApplicationShellActions.NewDisplaySystem:
                           action.CurrentAppContext.NewDisplaySystem();
                           break;
                       case ApplicationShellActions.EditCurrentDisplay:
                           action.CurrentAppContext.EditCurrentDisplay();
                           break;
                       // A first parameter that parses as an integer opens the find-meter dialog
                       // with that meter type. No parameter, or a non-integer one, opens the
                       // parameterless dialog instead.
                       case ApplicationShellActions.FindMeter:
                           if (windowShell != null)
                           {
                               if (action.Parameters.Length > 0)
                               {
                                   int defaultMeterType = 0;
                                   if (int.TryParse(action.Parameters[0], out defaultMeterType))
                                   {
                                       windowShell.ShowFindMeter(defaultMeterType);
                                       return;
                                   }
                               }
                               windowShell.ShowFindMeter();
                           }
                           break;
                       // Opens the USB meter search, which takes no parameters.
                       case ApplicationShellActions.FindMeterUSB:
                           if (windowShell != null)
                           {
                               windowShell.ShowFindMeterUSB();
                           }
                           break;
                       // [index] opens the dialog with that index and an empty destination, and so
                       // do four or more items. [index, dest] passes the destination, and [index,
                       // method, port] uses the connection-method overload. A missing or
                       // non-integer first parameter opens the plain dialog. E.g. ["1","X"] calls
                       // ShowFindSource(1, "X").
                       case ApplicationShellActions.FindSource:
                           if (windowShell != null)
                           {
                               if (action.Parameters.Length >= 1)
                               {
                                   int defaultSourceIndex = 0;
                                   if (int.TryParse(action.Parameters[0], out defaultSourceIndex))
                                   {
                                       string defaultDestination = "";
                                       if (action.Parameters.Length == 2)
                                       {
                                           defaultDestination = action.Parameters[1];
                                       }
                                       if (action.Parameters.Length == 3)
                                       {
                                           ConnectionMethod method = GetConnectionMethod(action.Parameters[1]);
                                           string portName = action.Parameters[2];
                                           windowShell.ShowFindSource(defaultSourceIndex, method, portName);
                                           return;
                                       }
                                       windowShell.ShowFindSource(defaultSourceIndex, defaultDestination);
                                       return;
                                   }
                               }
                               windowShell.ShowFindSource();
                           }
                           break;
                       // Unlike FindSource, this case needs at least two parameters: [index, dest]
                       // or [index, method, port]. A lone index, a non-integer index or four or
                       // more parameters all end at the parameterless dialog.
                       case ApplicationShellActions.FindDisplay:
                           if (windowShell != null)
                           {
                               if (action.Parameters.Length > 1)
                               {
                                   if (int.TryParse(action.Parameters[0], out int defaultIndex))
                                   {
                                       if (action.Parameters.Length == 2)
                                       {
                                           windowShell.ShowFindDisplay(defaultIndex, action.Parameters[1]);
                                           return;
                                       }
                                       if (action.Parameters.Length == 3)
                                       {
                                           ConnectionMethod method = GetConnectionMethod(action.Parameters[1]);
                                           windowShell.ShowFindDisplay(defaultIndex, method, action.Parameters[2]);
                                           return;
                                       }
                                   }
                               }
                               windowShell.ShowFindDisplay();
                           }
                           break;
                       // Opens the client search, which takes no parameters.
                       case ApplicationShellActions.FindClient:
                           if (windowShell != null)
                           {
                               windowShell.ShowFindClient();
                           }
                           break;
                       // Sets the window display mode when the first parameter names a
                       // WindowDisplayModes value; an unknown name leaves the mode unchanged.
                       case ApplicationShellActions.SET_APP_MODE:
                           if (action.Parameters.Length > 0)
                           {
                               if (Utility.EnumTryParse(action.Parameters[0], out WindowDisplayModes mode))
                               {
                                   windowShell.CurrentWindowMode = mode;
                               }
                           }
                           break;
                       // Writes a parsed AppWorkflowLoadModes value into the UI preferences of the
                       // current app settings; an unparsable value writes nothing.
                       case ApplicationShellActions.Set_App_Start_Mode:
                           if (action.Parameters.Length > 0)
                           {
                               if (Utility.EnumTryParse(action.Parameters[0], out AppWorkflowLoadModes result))
                               {
                                   action.CurrentAppContext.CurrentAppSettings.UI_Preferences.WorkflowLoadMode = result;
                               }
                           }
                           break;
                       // An optional first parameter is passed unchanged to the start-calibration
                       // dialog; without one, the parameterless overload opens.
                       case ApplicationShellActions.Start_Calibration_Session:
                           if (action.Parameters.Length > 0)
                           {
                               windowShell.ShowStartCalibration(action.Parameters[0]);
                           }
                           else
                           {
                               windowShell.ShowStartCalibration();
                           }
                           break;
                   // Shuts the UI down from inside the same UI call as the other cases.
                   case ApplicationShellActions.ExitApplication:
                       UI_Provider.ShutDownUI();
                       break;
                   // Commands that match no case do nothing.
                   default:
                           break;
                   }
            });

        }
        /// <summary>
        /// Accepts a ConnectionMethod name or an integer; the integer is cast directly, so "3"
        /// gives (ConnectionMethod)3. Any other text gives default(ConnectionMethod).
        /// </summary>
        static ConnectionMethod GetConnectionMethod(string arg)
        {
            if (Utility.EnumTryParse(arg, out ConnectionMethod method))
            {
                return method;
            }
            else if (int.TryParse(arg, out int methodInt))
            {
                return (ConnectionMethod)methodInt;
            }
            else
            {
                return default(ConnectionMethod);
            }
        }
    }
}
