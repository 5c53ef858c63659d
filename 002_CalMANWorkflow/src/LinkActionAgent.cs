/*
 * Opens a web link, given as an action's single parameter, through the system shell.
 */
using System;
using System.Diagnostics;

namespace CalMAN_Workflow
{
    public class LinkActionAgent : ActionBase
    {
        public static void ExecuteLinkCommand(IAppAction action)
        {
            // Any other parameter count, a relative URI or a scheme other than http or https does
            // nothing. Errors thrown by Process.Start are ignored.
            if (action.Parameters.Length == 1)
            {
                Uri link;
                if (!Uri.TryCreate(action.Parameters[0], UriKind.Absolute, out link) ||
                    (link.Scheme != Uri.UriSchemeHttp && link.Scheme != Uri.UriSchemeHttps))
                {
                    return;
                }
                ProcessStartInfo startInfo = new ProcessStartInfo();
                startInfo.UseShellExecute = true;
                startInfo.FileName = link.AbsoluteUri;
                try
                {
                    Process.Start(startInfo);
                }
                catch
                {

                }
            }
        }
    }
}
