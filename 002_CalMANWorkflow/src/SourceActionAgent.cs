/*
 * Turns a source command into a pattern generator command and sends it through IOManager without
 * waiting. FIRST, LAST, NEXT and PREVIOUS move relative to the cursor in the app's data-type run
 * type. PATTERN first looks the argument up as a specialty pattern key and otherwise treats it as
 * a position. HIDE uses the first specialty pattern. Any other action value is treated as a
 * position request. SetProperty writes to the source response and sends nothing.
 */
using System.Linq;
using Cal.CalIO;

namespace CalMAN_Workflow
{
  public class SourceActionAgent : ActionBase
  {


    public static void ExecuteSourceCommand(IAppAction action)
    {
      SourceActions sourceAction;
      Utility.EnumTryParse(action.Command, out sourceAction);

      AppContext theAppContext = action.CurrentAppContext;

      CalContext IO_Context = action.IO_Context;

      // firstArg stays null when there is no parameter or the first one is blank. SetPattern then
      // returns no command.
      string firstArg = null;
      if (action.Parameters.Length > 0)
      {
        if (!string.IsNullOrWhiteSpace(action.Parameters[0]))
        {
          firstArg = action.Parameters[0];
        }
      }

      PatternSourceCommand command = null;
      RunType currentRunType = theAppContext.DataTypeOnlyRunType;
      switch (sourceAction)
      {
        case SourceActions.FIRST:
          command = new PatternSourceRelativeCommand(currentRunType, PatternCursorMoveType.First, PatternShowTypes.ToTestPattern);
          break;
        case SourceActions.LAST:
          command = new PatternSourceRelativeCommand(currentRunType, PatternCursorMoveType.Last, PatternShowTypes.ToTestPattern);
          break;
        case SourceActions.NEXT:
          command = new PatternSourceRelativeCommand(currentRunType, PatternCursorMoveType.Next, PatternShowTypes.ToTestPattern);
          break;
        case SourceActions.PATTERN:
          if (firstArg != null)
          {
              SpecialtyPattern[] specialtyPatterns = IO_Context.SourceResponse.SpecialtyPatterns;
              if (specialtyPatterns != null)
              {
                  // The key must match exactly, including case. With no match, the argument is
                  // tried as a position instead.
                  SpecialtyPattern pattern = specialtyPatterns.FirstOrDefault(patternMatch => patternMatch.Key == firstArg);
                  if (pattern != null)
                  {
                      command = new PatternSourceSpecialtyCommand(pattern.Command, pattern.Key, PatternShowTypes.ToSpecialtyPattern);
                  }
                  else
                  {
                      command = SetPattern(theAppContext, IO_Context, command, currentRunType, firstArg);
                  }
              }
              else
              {
                  command = SetPattern(theAppContext, IO_Context, command, currentRunType, firstArg);
              }
          }
          break;
        case SourceActions.PREVIOUS:
          command = new PatternSourceRelativeCommand(currentRunType, PatternCursorMoveType.Previous, PatternShowTypes.ToTestPattern);
          break;
        case SourceActions.HIDE:
          SpecialtyPattern[] specialtyPatterns2 = IO_Context.SourceResponse.SpecialtyPatterns;
          if (specialtyPatterns2 != null)
          {
              // HIDE sends the first specialty pattern's command with the Hide show type. With no
              // specialty patterns, nothing is sent.
              SpecialtyPattern DefaultPattern = specialtyPatterns2.FirstOrDefault();
              if (DefaultPattern != null)
              {
                  command = new PatternSourceSpecialtyCommand(DefaultPattern.Command, DefaultPattern.Key, PatternShowTypes.Hide);
              }
          }
          break;
        case SourceActions.SetProperty:
          if (action.Parameters.Length == 2)
          {
            IO_Context.SourceResponse.TrySetProperty(action.Parameters[0], action.Parameters[1]);
          }
          break;
        default:
          // Unlisted action values use the first argument as a position. Without one, nothing is
          // sent.
          command = SetPattern(theAppContext, IO_Context, command, currentRunType, firstArg);
          break;
      }

      // A null command here means the action needed no IO or could not be resolved, so nothing is
      // queued.
      if (command != null)
      {
        // The async call returns without waiting for the pattern to be shown.
        IOManager.Instance.ExecuteAsyncCommand(new ContextIOCommand(command, IO_Context));
      }
    }

    /// <summary>
    /// Returns the command passed in unchanged when firstArg is null or GetPosition gives -1.
    /// Callers pass null, so the result is then null. Otherwise it returns a direct command to that
    /// position.
    /// </summary>
    private static PatternSourceCommand SetPattern(AppContext theAppContext, CalContext IO_Context, PatternSourceCommand command, RunType currentRunType, string firstArg)
    {
      if (firstArg != null)
      {
        int pos = GetPosition(firstArg, theAppContext, IO_Context);
        if (pos != -1)
        {
          command = new PatternSourceDirectCommand(currentRunType, pos, PatternShowTypes.ToTestPattern);
        }
      }
      return command;
    }
  }
}
