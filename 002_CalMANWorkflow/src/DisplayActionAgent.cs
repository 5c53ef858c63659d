/*
 * Carries out display commands, dispatching the parsed DisplayActions value to hardware commands,
 * auto-calibration runs or direct edits of the CalContext's DisplayResponse. Hardware work is
 * wrapped in DirectHardwareCommand or ContextIOCommand objects handed to IOManager.Instance. The
 * caller then blocks on each command's WaitHandle until it finishes. Auto-calibration requests go
 * through EvalFinalTwoParameters for their trailing flags, then PromptAutoCalSettings, which may
 * show a setup dialog before ExecuteAutoCals runs. The returned bool says whether a prompted or
 * parsed action went ahead; cases that report nothing return true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cal.CalIO;
using System.Windows.Forms;

namespace CalMAN_Workflow
{
    public class DisplayActionAgent : ActionBase
    {
        public static bool ExecuteDisplayCommand(IAppAction action)
        {
            DisplayActions actionEnum;
            Utility.EnumTryParse<DisplayActions>(action.Command, out actionEnum);
            // This is read before the switch, so action.IO_Context must be non-null for every
            // command, including those that never use deviceResponse.
            DisplayHardwareResponse deviceResponse = action.IO_Context.DisplayResponse;
            bool useDefaultSettings;
            bool suppressFinalMessage;
            switch (actionEnum)
            {
                case DisplayActions.COMMITDISPLAYCONTROLS:
                    DoDisplayCommit(action.IO_Context);
                    break;
                case DisplayActions.SENDGAMUTDATA:
                    DoSendData(RunType.GAMUT, action.IO_Context);
                    break;
                case DisplayActions.SENDGRAYSCALEDATA:
                    DoSendData(RunType.GRAYSCALE, action.IO_Context);
                    break;
                // Each reset builds one reset operation for the current display response, queues
                // it with EnqueueSyncCommand and blocks until its WaitHandle is signalled. With no
                // display response the reset is skipped and the method still returns true.
                case DisplayActions.FullReset:
                    if (deviceResponse != null)
                    {
                        DirectHardwareCommand resetDisplay = new DirectHardwareCommand(
                            new Reset_Full(deviceResponse));
                        IOManager.Instance.EnqueueSyncCommand(resetDisplay);
                        resetDisplay.WaitHandle.WaitOne();
                    }
                    break;
                case DisplayActions.RESET_ICC:
                    if (deviceResponse != null)
                    {
                        DirectHardwareCommand resetDisplay = new DirectHardwareCommand(
                            new Reset_ICC(deviceResponse));
                        IOManager.Instance.EnqueueSyncCommand(resetDisplay);
                        resetDisplay.WaitHandle.WaitOne();
                    }
                    break;
                case DisplayActions.RESET_1D:
                    if (deviceResponse != null)
                    {
                        DirectHardwareCommand resetDisplay = new DirectHardwareCommand(
                            new Reset_1D_LUTs(deviceResponse));
                        IOManager.Instance.EnqueueSyncCommand(resetDisplay);
                        resetDisplay.WaitHandle.WaitOne();
                    }
                    break;
                case DisplayActions.RESET_3D:
                    if (deviceResponse != null)
                    {
                        DirectHardwareCommand resetDisplay = new DirectHardwareCommand(
                            new Reset_3D_LUT_Direct(deviceResponse));
                        IOManager.Instance.EnqueueSyncCommand(resetDisplay);
                        resetDisplay.WaitHandle.WaitOne();
                    }
                    break;
                case DisplayActions.SETALLGAMUT:
                case DisplayActions.SETALLGAMUT_SAT:
                case DisplayActions.SETALLGRAYSCALE:
                case DisplayActions.SETALLCUBE:
                case DisplayActions.SET_CUTS_AND_GAINS:
                case DisplayActions.SET_LUMINANCE:
                case DisplayActions.CREATE_ICC:
                    // Runs a single auto-cal action. The trailing boolean parameters decide
                    // whether the setup dialog is skipped and whether the final message is
                    // suppressed.
                    EvalFinalTwoParameters(action.Parameters, out useDefaultSettings, out suppressFinalMessage);
                    return PromptAutoCalSettings(new DisplayActions[] { actionEnum }, action.CurrentAppContext, action.IO_Context, useDefaultSettings, suppressFinalMessage);
                case DisplayActions.AUTO_CAL_SET:
                    EvalFinalTwoParameters(action.Parameters, out useDefaultSettings, out suppressFinalMessage);
                    // The parameter list carries both the actions to run and the trailing flags.
                    // Only items that parse as DisplayActions become requests, kept in their given
                    // order.
                    DisplayActions[] requests = ParseToDisplayActions(action.Parameters);
                    return PromptAutoCalSettings(requests, action.CurrentAppContext, action.IO_Context, useDefaultSettings,suppressFinalMessage);
                case DisplayActions.AUTO_CAL_CURRENT:
                    EvalFinalTwoParameters(action.Parameters, out useDefaultSettings, out suppressFinalMessage);
                    // Picks the auto-cal that matches the current run type: grayscale, gamut or
                    // cube. Any other run type returns false without prompting.
                    DisplayActions autoCalCommand = DisplayActions.NOACTION;
                    bool perform = false;
                    switch (action.CurrentAppContext.CurrentRunType)
                    {
                        case RunType.GRAYSCALE:
                            autoCalCommand = DisplayActions.SETALLGRAYSCALE;
                            perform = true;
                            break;
                        case RunType.GAMUT:
                            autoCalCommand = DisplayActions.SETALLGAMUT;
                            perform = true;
                            break;
                        case RunType.CUBE:
                            autoCalCommand = DisplayActions.SETALLCUBE;
                            perform = true;
                            break;
                    }
                    if (perform)
                    {
                        return PromptAutoCalSettings(new DisplayActions[] { autoCalCommand }, action.CurrentAppContext, action.IO_Context, useDefaultSettings, suppressFinalMessage);
                    }
                    return false;
                case DisplayActions.SetClientProfileID:
                    // Replaces the low byte of MemoryID with the parsed byte and keeps the high
                    // byte. For example, MemoryID 0x1234 with "5" gives 0x1200 + 5 = 0x1205.
                    // Byte.TryParse rejects values above 255, so the sum cannot carry into the
                    // high byte.
                    if (action.Parameters.Length> 0 && Byte.TryParse(action.Parameters[0],out byte index))
                    {
                        ushort mask = 0xFF00;
                        ushort memoryID = (ushort)action.IO_Context.DisplayResponse.MemoryID;
                        ushort currentBitValues = (ushort)(memoryID & mask);
                        ushort newBitValues = (ushort)(currentBitValues + index);
                        action.IO_Context.DisplayResponse.MemoryID = newBitValues;
                        return true;
                    }
                    return false;
                case DisplayActions.SetDatapointsByKey:
                    // Takes the first available data point set whose Key equals the first
                    // parameter. With no match, the current DataPoints stay as they are and true
                    // is still returned.
                    if (action.Parameters.Length > 0)
                    {
                        string key = action.Parameters[0];
                        DatapointSetDescription newDataPoints =
                            action.IO_Context.DisplayResponse.DataPointsAvailable.FirstOrDefault(datapointSet => datapointSet.Key == key);
                        if (newDataPoints != null)
                        {
                            action.IO_Context.DisplayResponse.DataPoints = newDataPoints;
                        }
                    }
                    break;
                case DisplayActions.SetProperty:
                    // With exactly two parameters, the first and second are passed to
                    // TrySetProperty and its result is returned. Any other count returns true
                    // without setting anything.
                    if (action.Parameters.Length == 2)
                    {
                        return action.IO_Context.DisplayResponse.TrySetProperty(action.Parameters[0],action.Parameters[1]);
                    }
                    break;
                default:
                    break;
            }
            return true;
        }
        /// <summary>
        /// Reads the flags from the end of the list. If only the last item parses as a bool, it
        /// sets useDefaults. If the last two both parse, the second-to-last sets useDefaults and
        /// the last sets supressFinalMessage. E.g. [SETALLGAMUT,"true","false"] gives useDefaults
        /// true and supressFinalMessage false. When the last item is not a bool, both flags stay
        /// false.
        /// </summary>
        static void EvalFinalTwoParameters(string[] parameters, out bool useDefaults, out bool supressFinalMessage)
        {
            useDefaults = false;
            supressFinalMessage = false;
            if (parameters.Length > 0)
            {
                bool usersChoice = false;
                bool supressMessage = false;
                bool defaultParsed = false;
                bool lastParamParsed = false;
                defaultParsed = bool.TryParse(parameters[parameters.Length - 1], out usersChoice);
                if (parameters.Length > 1)
                {
                    lastParamParsed = bool.TryParse(parameters[parameters.Length - 2], out supressMessage);
                }
                if (defaultParsed)
                {
                    if (lastParamParsed)
                    {
                        useDefaults = supressMessage;
                        supressFinalMessage = usersChoice;
                    }
                    else
                    {
                        useDefaults = usersChoice;
                    }
                }
            }
            
        }
        static bool ParseToBool(string[] parameters,int index,bool defaultValue)
        {
            bool result = defaultValue;
            if (index >= 0 && index < parameters.Length)
            {
                bool parsedResult;
                if (bool.TryParse(parameters[index],out parsedResult))
                {
                    result = parsedResult;
                }
            }
            return result;
        }
        static DisplayActions[] ParseToDisplayActions(string[] parameters)
        {
            List<DisplayActions> requests = new List<DisplayActions>();
            DisplayActions newAction;
            foreach (string parameter in parameters)
            {
                if (Utility.EnumTryParse(parameter, out newAction))
                {
                    requests.Add(newAction);
                }
            }
            return requests.ToArray();
        }
        /// <summary>
        /// With useDefaults, the calibrations run at once using settings built from the request,
        /// display response and options. Otherwise the setup window is shown inside a UI call, and
        /// the result, which starts as Cancel, is checked after that call returns. Anything but OK
        /// returns false without running.
        /// </summary>
        static bool PromptAutoCalSettings(DisplayActions[] calRequest,AppContext appContext,CalContext IO_Context,bool useDefaults,bool supressFinalMessage)
        {
            MasterAutoCalSetting masterSettings = new MasterAutoCalSetting(calRequest, IO_Context.DisplayResponse, IO_Context.Options);
            masterSettings.SupressFinalMessage = supressFinalMessage;
            DialogResult result = DialogResult.Cancel;
            if (!useDefaults)
            {
                CalUISync.Instance.DoSendSync_((x) =>
                {
                    IAutoCalSetupWindow dialogWin = UI_Provider.NewAutoCalSetupWindow(masterSettings);
                    result = dialogWin.ShowDialog();
                });
                if (result == DialogResult.OK)
                {
                    masterSettings.ExecuteAutoCals(appContext, IO_Context);
                    return true;
                }
                return false;
            }
            masterSettings.ExecuteAutoCals(appContext, IO_Context);
            return true;
        }
        static bool IsContextValidForAutocal(AppContext theAppContext, int _0PercBit,GrayscaleLUTPoint[] currentLut, System.Collections.BitArray currentGS_Points)
        {
            if (currentLut.Length == 0)
            {
                return false;
            }
            if (currentLut[0].BitLevel == _0PercBit)
            {
                currentGS_Points[_0PercBit] = true;
            }

            // check that we have points for all gray levels
            for (int bitLevel = 0; bitLevel < currentLut.Length; bitLevel++)
            {
                if (!currentGS_Points[currentLut[bitLevel].BitLevel])
                {
                    return false;
                }
            }
            return true;
        }


        // Hardware Commands
        static void DoDisplayCommit(CalContext IO_Context)
        {
            // ExecuteAsyncCommand is followed by WaitOne, so the caller still waits until the
            // display update completes.
            DoDisplayUpdate updateAction = new DoDisplayUpdate(IO_Context.DisplayResponse);
            DirectHardwareCommand kickItOff = new DirectHardwareCommand(updateAction);
            IOManager.Instance.ExecuteAsyncCommand(kickItOff);
            kickItOff.WaitHandle.WaitOne();
        }
        static void DoSendData(RunType runType, CalContext IO_Context)
        {
            // Sends the data set for the given run type through a context command queued with
            // EnqueueSyncCommand, then blocks until that command is signalled.
            CalDataSet dataSetToSend = CalData.GetDataSets(IO_Context.Data, runType);
            SendData sendAction = new SendData(dataSetToSend, IO_Context.Options);
            ContextIOCommand kickItOff = new ContextIOCommand(sendAction,IO_Context);
            IOManager.Instance.EnqueueSyncCommand(kickItOff);
            kickItOff.WaitHandle.WaitOne();
        }


    }
}
