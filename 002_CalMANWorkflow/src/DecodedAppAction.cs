/*
 * Splits an action string such as "Meter.ReadAll(3)" into an agent, a command word and a parameter
 * list, and keeps them with the app context, the IO context and a completion callback. The
 * constructor runs ParseOutAgent on the whole string first, then ParseOutParameters on the text
 * left after the first dot. Validate is true only when both the agent and the command were found.
 * The callback can be taken out by CopyAndClearCallback, which leaves null behind, so only its
 * first caller gets it.
 */
using System;
using System.Threading;
using Cal.CalIO;

namespace CalMAN_Workflow
{
  public class DecodedAppAction : IAppAction, IAppActionCommand
  {
    public AppActionContainer Container { get; private set; }
    public AppContext CurrentAppContext { get; private set; }
    public CalContext IO_Context { get; private set; }
    public string Command { get; private set; }

    public SendOrPostCallback CompletedCallback { get; private set; }
    public bool Async { get; private set; }

    /// <summary>
    /// Constructor for acting on a DecodedAppAction object.
    /// </summary>
    /// <param name="actionString"></param>        
    public DecodedAppAction(string actionString, AppContext theAppContext, CalContext IO_Context, SendOrPostCallback onCompletedAction)
      :this(actionString, new AppActionContainer(), theAppContext, IO_Context, onCompletedAction)
    {
    }

    public DecodedAppAction(string actionString, AppActionContainer container, AppContext theAppContext, CalContext IO_Context, SendOrPostCallback onCompletedAction)
    {
      this.originalString = actionString;

      this.Container = container;

      this.CurrentAppContext = theAppContext;
      
      this.IO_Context = IO_Context;

      // Example: "Meter.ReadAll(3)" gives the agent text "Meter" and the remainder "ReadAll(3)",
      // which is then split into the command "ReadAll" and the parameters ["3"].
      string commandString = this.ParseOutAgent(actionString, out this._Agent);
      this.Command = this.ParseOutParameters(commandString, out this._Parameters);

      // Async is set only when the whole string equals METER.STOP, ignoring case. "Meter.Stop()"
      // or a string with spaces around it leaves Async false.
      if (actionString.ToUpper() == "METER.STOP")
        Async = true;

      CompletedCallback = onCompletedAction;
    }

    private string ParseOutAgent(string text, out ActionAgents agent)
    {
      agent = ActionAgents.NOAGENT;

      string retString = "";

      if (string.IsNullOrWhiteSpace(text))
      {
        return retString;
      }

      int indexOfDot = text.IndexOf(@".");
      // An index above 0 rules out both a missing dot (-1) and a leading dot (0). Both give an
      // empty command, so Validate fails. An agent name that is not an ActionAgents value still
      // yields the remainder, but the agent stays NOAGENT.
      if (indexOfDot > 0)
      {
        ActionAgents tryAgent;
        if (Utility.EnumTryParse<ActionAgents>(text.Substring(0, indexOfDot), out tryAgent))
        {
          agent = tryAgent;
        }

        retString = text.Substring(indexOfDot + 1, text.Length - indexOfDot - 1);
      }

      return retString;
    }

    private string ParseOutParameters(string fullCommandString, out string[] parameters)
    {
      parameters = new string[0];

      char[] delimiter_chars = { '(', ',', ')' };

      if (string.IsNullOrEmpty(fullCommandString))
      {
        return "";
      }

      // Empty pieces are dropped, so parameter positions close up. "Cmd(a,,b)" gives
      // ["Cmd","a","b"], and "Cmd( a , b )" gives ["Cmd"," a "," b "], which are trimmed below to
      // "a" and "b".
      var words = fullCommandString.Split(delimiter_chars, System.StringSplitOptions.RemoveEmptyEntries);
      if (words.Length == 0)
      {
        return "";
      }

      if (words.Length > 1)
      {
        int paramCount = words.Length - 1;
        parameters = new string[paramCount];
        Array.Copy(words, 1, parameters, 0, paramCount);
      }

      for (int index = 0; index < parameters.Length; index++)
      {
        parameters[index] = parameters[index].Trim();
      }



      // The command word is returned untrimmed. Only the parameters are trimmed.
      return words[0];
    }

    public bool Validate()
    {
      return this.Agent != ActionAgents.NOAGENT && !string.IsNullOrWhiteSpace(this.Command);
    }

    /// <summary>
    /// The callback is handed over and then cleared, so a second call returns null. The object that
    /// took it becomes the only owner.
    /// </summary>
    public SendOrPostCallback CopyAndClearCallback()
    {
      SendOrPostCallback copy = CompletedCallback;
      CompletedCallback = null;
      return copy;
    }

    private readonly ActionAgents _Agent;
    public ActionAgents Agent { get { return this._Agent; } }

    private readonly string[] _Parameters;
    public string[] Parameters { get { return this._Parameters; } }

    private readonly string originalString;

    /// <summary>
    /// The original unparsed string is appended to the default type name, which helps in logs.
    /// </summary>
    public override string ToString()
    {
      return base.ToString() + originalString;
    }
  }
}
