/*
 * Maps a decoded meter command onto a MeterCommand and runs it through IOManager.
 * ExecuteMeterCommand parses the command word into a MeterActions value. Most cases first set the
 * app's run type, then call a DoMeterIO overload. The overloads build the command with
 * BuildReadCommand and pass it to the private DoMeterIO. Continuous reads go down the async path
 * and take the action's completion callback. Every other read is queued synchronously, and the
 * calling thread blocks until that command's wait handle is signalled. STOP, BLACKREAD and
 * SetProperty act on the IO context directly and build no command.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows;
using Cal.CalIO;

namespace CalMAN_Workflow
{
    public class MeterActionAgent : ActionBase
    {


        public static void ExecuteMeterCommand(IAppAction action)
        {
            AppContext theAppContext = action.CurrentAppContext;
            CalContext IO_Context = action.IO_Context;

            // Command words that match no case fall through to default and do nothing.
            MeterActions meterAction = MeterActions.NOACTION;
            Utility.EnumTryParse(action.Command, out meterAction);
            // Without parameters firstArg is "" rather than null. GetReadTypeFromParam can then
            // call ToUpper safely, and "" falls to its default.
            string firstArg = action.Parameters.Length == 0 ? "" : action.Parameters[0];

            switch (meterAction)
            {
                case MeterActions.READALL:
                    // READALL reads with the app's current data-type run type and does not change
                    // the run type first.
                    DoMeterIO(action, theAppContext.DataTypeOnlyRunType, MeterCommandTypes.Read, IO_Context);
                    break;
                case MeterActions.READGRAYSCALE:
                    theAppContext.SetRunType(RunType.Grayscale);
                    DoMeterIO(action, RunType.Grayscale, MeterCommandTypes.Read, IO_Context);
                    break;
                case MeterActions.READGAMUT:
                    theAppContext.SetRunType(RunType.Gamut);
                    DoMeterIO(action, RunType.Gamut, MeterCommandTypes.Read, IO_Context);
                    break;
                case MeterActions.READGAMUTLUMINANCE:
                    theAppContext.SetRunType(RunType.GamutLuminance);
                    // The first parameter picks a subset of patches. For example, "wrgb" becomes
                    // ReadWRGB, while an empty or unknown value keeps a plain Read.
                    MeterCommandTypes readTypeLuminance = GetReadTypeFromParam(firstArg, MeterCommandTypes.Read);
                    DoMeterIO(action, RunType.GamutLuminance, readTypeLuminance, IO_Context);
                    break;
                case MeterActions.READGAMUTSATURATION:
                    theAppContext.SetRunType(RunType.GamutSaturation);
                    MeterCommandTypes readTypeSaturation = GetReadTypeFromParam(firstArg, MeterCommandTypes.Read);
                    DoMeterIO(action, RunType.GamutSaturation, readTypeSaturation, IO_Context);
                    break;
                case MeterActions.READCOLORCHECKER:
                    theAppContext.SetRunType(RunType.ColorChecker);
                    DoMeterIO(action, RunType.ColorChecker, MeterCommandTypes.Read, IO_Context);
                    break;
                case MeterActions.READSINGLE:
                    // The position comes from ActionBase.GetPosition. If it returns -1,
                    // BuildReadCommand falls back to the constructor without a position, the same
                    // as the overload that takes none.
                    DoMeterIO(action, theAppContext.DataTypeOnlyRunType, MeterCommandTypes.ReadOneMeasure, ActionBase.GetPosition(firstArg, theAppContext, IO_Context), IO_Context);
                    break;
                case MeterActions.READSINGLEGRAYSCALE:
                    theAppContext.SetRunType(RunType.Grayscale);
                    DoMeterIO(action, RunType.Grayscale, MeterCommandTypes.ReadOneMeasure, ActionBase.GetPosition(firstArg, theAppContext, IO_Context), IO_Context);
                    break;
                case MeterActions.READSINGLEGAMUT:
                    theAppContext.SetRunType(RunType.Gamut);
                    DoMeterIO(action, RunType.Gamut, MeterCommandTypes.ReadOneMeasure, ActionBase.GetPosition(firstArg, theAppContext, IO_Context), IO_Context);
                    break;
                case MeterActions.READGAMUTLUMINANCESINGLE:
                    theAppContext.SetRunType(RunType.GamutLuminance);
                    // The single-read variants for luminance, saturation, color checker, cube and
                    // uniformity pass no position, so the command is built without one.
                    DoMeterIO(action, RunType.GamutLuminance, MeterCommandTypes.ReadOneMeasure, IO_Context);
                    break;
                case MeterActions.READGAMUTSATURATIONSINGLE:
                    theAppContext.SetRunType(RunType.GamutSaturation);
                    DoMeterIO(action, RunType.GamutSaturation, MeterCommandTypes.ReadOneMeasure, IO_Context);
                    break;
                case MeterActions.READCOLORCHECKERSINGLE:
                    theAppContext.SetRunType(RunType.ColorChecker);
                    DoMeterIO(action, RunType.ColorChecker, MeterCommandTypes.ReadOneMeasure, IO_Context);
                    break;
                case MeterActions.READCONTINUOUS:
                    DoMeterIO(action, theAppContext.DataTypeOnlyRunType, MeterCommandTypes.ReadContinuous, ActionBase.GetPosition(firstArg, theAppContext, IO_Context), IO_Context);
                    break;
                case MeterActions.READAMBIENT_Y_ONLY:
                    DoMeterIO(action, RunType.Grayscale, MeterCommandTypes.ReadAmbientYOnly, IO_Context);
                    break;
                case MeterActions.READAMBIENT:
                    DoMeterIO(action, RunType.Grayscale, MeterCommandTypes.ReadAmbient, IO_Context);
                    break;
                case MeterActions.ReadNativeWhitepoint:
                    DoMeterIO(action, RunType.Grayscale, MeterCommandTypes.ReadNativeWhitePoint, IO_Context);
                    break;
                case MeterActions.READCUBEALL:
                    theAppContext.SetRunType(RunType.Cube);
                    DoMeterIO(action, RunType.Cube, MeterCommandTypes.Read, IO_Context);
                    break;
                case MeterActions.READCUBERAMP:
                    theAppContext.SetRunType(RunType.Cube);
                    // The ramp read is built directly from the pattern indices of the cube's
                    // filtered points. It skips BuildReadCommand and goes straight to the private
                    // DoMeterIO.
                    MeterCommand myReadCommand = new MeterCommand(RunType.Cube, IO_Context.Data.CubeData.FilteredPoints.Select(point => point.PatternIndex).ToArray());
                    DoMeterIO(action, myReadCommand, IO_Context);
                    break;
                case MeterActions.READCUBESINGLE:
                    theAppContext.SetRunType(RunType.Cube);
                    DoMeterIO(action, RunType.Cube, MeterCommandTypes.ReadOneMeasure, IO_Context);
                    break;
                case MeterActions.READUNIFORMITYALL:
                    theAppContext.SetRunType(RunType.Uniformity);
                    DoMeterIO(action, RunType.Uniformity, MeterCommandTypes.Read, IO_Context);
                    break;
                case MeterActions.READUNIFORMITYSINGLE:
                    theAppContext.SetRunType(RunType.Uniformity);
                    DoMeterIO(action, RunType.Uniformity, MeterCommandTypes.ReadOneMeasure, IO_Context);
                    break;
                case MeterActions.READLUMINANCE:
                    theAppContext.SetRunType(RunType.Cube);
                    DoMeterIO(action, RunType.Grayscale, MeterCommandTypes.ReadLuminance, IO_Context);
                    break;
                case MeterActions.SETGAMUT:
                    theAppContext.SetRunType(RunType.Gamut);
                    break;
                case MeterActions.SETGRAYSCALE:
                    theAppContext.SetRunType(RunType.Grayscale);
                    break;
                case MeterActions.STOP:
                    // Queued actions for this IO context are cleared before the running IO is
                    // cancelled.
                    AppActionQueue.Instance.ClearIO_Context(IO_Context);
                    IOManager.Instance.Cancel(IO_Context);
                    break;
                case MeterActions.BLACKREAD:
                    // The dark calibration is started on the meter directly and does not go
                    // through IOManager.
                    IO_Context.MeterResponse.Meter.DoDarkCalibration(true, true);
                    break;
                case MeterActions.READSPECTRUM:
                    DoMeterIO(action, RunType.NonMeasurable, MeterCommandTypes.Read, IO_Context);
                    break;
                case MeterActions.READSINGLESPECTRUM:
                    DoMeterIO(action, RunType.NonMeasurable, MeterCommandTypes.ReadOneMeasure, IO_Context);
                    break;
                case MeterActions.SetProperty:
                    // SetProperty needs exactly two parameters, a name and a value. Any other
                    // count is ignored silently.
                    if (action.Parameters.Length == 2)
                    {
                        IO_Context.MeterResponse.TrySetProperty(action.Parameters[0], action.Parameters[1]);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Do the meter IO command
        /// </summary>
        /// <param name="action">The action.</param>
        /// <param name="rt">The runtype.</param>
        /// <param name="c">The commandType.</param>
        /// <param name="IO_Context">The io context.</param>
        static void DoMeterIO(IAppAction action, RunType rt, MeterCommandTypes c, CalContext IO_Context)
        {
            // -1 tells BuildReadCommand that no cursor position was given.
            MeterCommand myReadCommand = BuildReadCommand(rt, c, -1);

            DoMeterIO(action, myReadCommand, IO_Context);
        }

        /// <summary>
        /// Do the meter IO command.
        /// </summary>
        /// <param name="action">The action.</param>
        /// <param name="rt">The rt.</param>
        /// <param name="c">The c.</param>
        /// <param name="cursorPosition">The cursor position.</param>
        /// <param name="IO_Context">The io context.</param>
        static void DoMeterIO(IAppAction action, RunType rt, MeterCommandTypes c, int cursorPosition, CalContext IO_Context)
        {
            MeterCommand myReadCommand = BuildReadCommand(rt, c, cursorPosition);

            DoMeterIO(action, myReadCommand, IO_Context);
        }

        /// <summary>
        /// Actually do the Meter IO command.
        /// </summary>
        /// <param name="action">The action.</param>
        /// <param name="myReadCommand">The command.</param>
        /// <param name="IO_Context">The io context.</param>
        private static void DoMeterIO(IAppAction action, MeterCommand myReadCommand, CalContext IO_Context)
        {
            // A null IO context returns quietly. No command runs and the action keeps its
            // callback.
            if (IO_Context == null)
            {
                return;
            }

            ContextIOCommand nonBlockingIOCommand = null;
            if (myReadCommand.ReadCommand == MeterCommandTypes.ReadContinuous)
            {
                // The action's callback is moved into the IO command, so the async command owns it
                // and the action no longer holds it. The method returns without waiting.
                nonBlockingIOCommand = new ContextIOCommand(myReadCommand, IO_Context, action.CopyAndClearCallback(), null);
                IOManager.Instance.ExecuteAsyncCommand(nonBlockingIOCommand);
            }
            else
            {
                if (myReadCommand.ReadCommand == MeterCommandTypes.Read)
                {
                    // Only full-series reads clear the existing data for this run type first, and
                    // only while the ClearDataOnSeries UI option is on. Single and ambient reads
                    // keep earlier data.
                    var dataSets = CalData.GetDataSets(IO_Context.Data, myReadCommand.RunType);
                    if (dataSets != null && BaseOptions.UI_OptionsSource.ClearDataOnSeries)
                    {
                        dataSets.ClearData();
                    }
                }

                nonBlockingIOCommand = new ContextIOCommand(myReadCommand, IO_Context);
                IOManager.Instance.EnqueueSyncCommand(nonBlockingIOCommand);
                // The calling thread blocks here until IOManager signals the command. This makes
                // every read except a continuous one finish before ExecuteMeterCommand returns.
                nonBlockingIOCommand.WaitHandle.WaitOne();
            }
        }

        private static MeterCommand BuildReadCommand(RunType rt, MeterCommandTypes c, int pos)
        {
            MeterCommand myReadCommand;

            // Only -1 means no position. Any other value, including another negative number, goes
            // to the constructor that takes a position.
            if (pos == -1)
            {
                myReadCommand = new MeterCommand(rt, c);
            }
            else
            {
                myReadCommand = new MeterCommand(rt, c, pos);
            }

            return myReadCommand;
        }

        /// <summary>
        /// Converts a string to a meter command type
        /// </summary>
        /// <param name="unvalidatedString">The string.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns></returns>
        static MeterCommandTypes GetReadTypeFromParam(string unvalidatedString, MeterCommandTypes defaultValue)
        {
            // The match ignores case. "cmy" and "CMY" both give ReadCMY.
            switch (unvalidatedString.ToUpper())
            {
                case "RGB":
                    return MeterCommandTypes.ReadRGB;
                case "WRGB":
                    return MeterCommandTypes.ReadWRGB;
                case "CMY":
                    return MeterCommandTypes.ReadCMY;
                case "WCMY":
                    return MeterCommandTypes.ReadWCMY;
                default:
                    return defaultValue;
            }
        }
    }
}
