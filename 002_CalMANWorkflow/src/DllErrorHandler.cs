/*
 * Static handlers for error and warning events from the library that show the error's description
 * in a message box. Warnings reach the message box only when ShowDllWarnings is set. Between
 * BeginStartUp and EndStartUp, a fixed set of error codes is suppressed while all other codes are
 * still shown.
 */
using System;
using Cal.CalIO;
using System.Windows.Forms;

namespace CalMAN_Workflow
{
    public class DllErrorHandler
    {
        public static bool StartingUp { get; private set; }
        public static bool ShowDllWarnings { get; set; }

        public static void DllMessages_DllErrorEncountered(object sender, Cal.CalIO.DllErrorEventArgs e)
        {
            ShowDLLMessage(sender, e.ErrorValue);
        }

        public static void DllMessages_DllWarningEncountered(object sender, Cal.CalIO.DllErrorEventArgs e)
        {
            if (ShowDllWarnings)
            {
                ShowDLLMessage(sender, e.ErrorValue);
            }
        }

        public static void BeginStartUp()
        {
            StartingUp = true;
        }

        public static void EndStartUp()
        {
            StartingUp = false;
        }

        private static void ShowDLLMessage(object sender, int errorValue)
        {
            string description = null;
            switch (errorValue)
            {
                // Error value zero returns at once and shows no message.
                case 0:
                    return;
                case 17:
                    description = Cal.CalIO.Localizer.GetErrorDescription(errorValue);
                    break;
                case 5:
                case 9:
                case 10:
                case 11:
                case 12:
                case 26:
                case 27:
                case 44:
                case 65:
                    // The codes in this group are shown only outside the startup window, so the
                    // same code may be silent during startup and shown later.
                    if (!StartingUp)
                    {
                        description = Cal.CalIO.Localizer.GetErrorDescription(errorValue);
                    }
                    break;
                default:
                    description = Cal.CalIO.Localizer.GetErrorDescription(errorValue);
                    break;
            }
            // A null or empty description, which includes every suppressed case, shows nothing.
            if (!String.IsNullOrEmpty(description))
            {
                // Puts the branded application name in place of the placeholder token before the
                // text is shown.
                description = description.Replace(@"%%CalMAN%%", Cal.CalIO.Localizer.GetBrandKey("ApplicationName"));
                UI_IUserInteraction.ShowUserMessage(description, Cal.CalIO.Localizer.LOC("ERROR"), MessageBoxIcon.Error);
            }
        }   
    }
}
