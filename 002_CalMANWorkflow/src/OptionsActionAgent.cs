/*
 * Applies option commands to the IO context's options or to the app context. Unknown command words
 * return at once. Target import, export and editing run on the UI through CalUISync.
 * AutoCreateCustomTargets builds a temporary gamut editor, reads all gamut data, blocks until the
 * read is done, and then stores the resulting gamut in the options.
 */
using System.Linq;
using System.Threading;
using Cal.CalIO;

namespace CalMAN_Workflow
{
  public class OptionsActionAgent : ActionBase
  {

    public static void ExecuteOptionsCommand(IAppAction action)
    {
      AppContext theAppContext = action.CurrentAppContext;

      CalContext IO_Context = action.IO_Context;

      OptionActions optionAction;
      // Enum.TryParse is called without ignoreCase here, so the command word must match the
      // OptionActions name's case exactly.
      if (!System.Enum.TryParse<OptionActions>(action.Command, out optionAction))
      {
        return;
      }

      switch (optionAction)
      {
        case OptionActions.SetTargetBlackToAmbientRatio:
          {
            double value;
            // The new black target is the ambient Y offset times the ratio. For example, an offset
            // of 0.5 and a ratio of 0.2 give 0.1. A negative or NaN result is clamped to 0.
            // Measured black is switched off so this target is the one used.
            if (action.Parameters.Length > 0 && ActionBase.TryResolveToDouble(new BasicDataFieldProviderSource(theAppContext, IO_Context), action.Parameters[0], out value))
            {
              double newBlack = IO_Context.Options.AmbientOffset_Y * value;
              if(newBlack < 0 || double.IsNaN(newBlack))
                newBlack = 0;
              IO_Context.Options.UseMeasuredBlack = false;
              IO_Context.Options.BlackLevelTarget = newBlack;
            }
          }
          break;
        case OptionActions.LoadTargetsFromWorkstation:
          IO_Context.Options.SetFromTargets(theAppContext.ActiveCalibrationSession.Workstation.AuxData.Targets);          
          break;
        case OptionActions.ImportTargets:
          CalUISync.Instance.DoSendSync_(param0 => { theAppContext.ImportTargets(); });
          break;
        case OptionActions.ExportTargets:
          CalUISync.Instance.DoSendSync_(param0 => { theAppContext.ExportTargets(); });
          break;
        case OptionActions.EditTargets:
          CalUISync.Instance.DoSendSync_(param0 => { theAppContext.ShowGamutTargetEditor(); });          
          break;
        case OptionActions.AutoCreateCustomTargets:
          using (ChildWindowBaseVM childWindowBase = new ChildWindowBaseVM(theAppContext))
          using (GamutTargetEditorVM QuickWindow = new GamutTargetEditorVM(childWindowBase))          
          {
            // An optional first parameter "true" or "false" is passed to SetupQuickGamut. Missing
            // or unparsable text leaves it false, because bool.TryParse writes false on failure.
            bool omitted = false;

            if (action.Parameters.Length >= 1)
              bool.TryParse(action.Parameters[0], out omitted);

            // NewGamutIsTemp is set before SetupQuickGamut runs.
            QuickWindow.NewGamutIsTemp = true;
            QuickWindow.SetupQuickGamut(omitted);

            if (action.Parameters.Length >= 2)
            {            
              // An optional second parameter selects grayscale levels by exact key. With no match,
              // the levels chosen by SetupQuickGamut stay in place.
              CalLevels levelsMatching = QuickWindow.BlackAndWhiteRamps.FirstOrDefault(levels => levels.LevelFamily.Key == action.Parameters[1]);
              if (levelsMatching != null)
                QuickWindow.GamutContext.Options.SelectedGrayscaleLevels = levelsMatching;
            }

            // The read must finish before CurrentGamut is read below, so this thread waits on the
            // returned event.
            ManualResetEvent readDoneSignal = QuickWindow.ReadAllGamutData();
            readDoneSignal.WaitOne();

            // An optional third parameter sets the white point type on the measured gamut. A name
            // that does not parse leaves it unchanged.
            if (action.Parameters.Length >= 3)
            {
              WhitePointTargets wpTarget;
              if(Utility.EnumTryParse<WhitePointTargets>(action.Parameters[2], out wpTarget))
                QuickWindow.CurrentGamut.White.WhitePointType = wpTarget;
            }

            // The gamut is stored in the options. After that, the using blocks dispose both editor
            // view models.
            IO_Context.Options.GamutCoordinates = QuickWindow.CurrentGamut;
          }
        break;
        case OptionActions.SetUseMeasuredWhite:
          IO_Context.Options.UseMeasuredWhite = true;
          break;
        case OptionActions.SetUseTargetWhite:
          IO_Context.Options.UseMeasuredWhite = false;
          break;
        case OptionActions.SetProperty:
          if(action.Parameters.Length == 2)
          {
            IO_Context.Options.TrySetProperty(action.Parameters[0], action.Parameters[1]);
          }
          break;                
        default:
          break;
      }
    }

  }
}
