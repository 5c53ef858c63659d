// Stand-in for the context-sensitive help library: builds the address of the help page asked for and opens it.
using System;
using System.Diagnostics;

namespace RoboHelpAPI
{
    /// <summary>
    /// Opens help pages. Command 1 shows the topic with the given context id, any other command
    /// the help's main page (the values of OptionConstants).
    /// </summary>
    public class CSH_API
    {
        public void RH_ShowWinHelp(object parentWindow, string helpURL, int command, int contextId)
        {
            if (string.IsNullOrEmpty(helpURL))
            {
                throw new ArgumentNullException("helpURL");
            }

            Process.Start(command == 1 ? helpURL + "#context-id=" + contextId : helpURL);
        }
    }
}
