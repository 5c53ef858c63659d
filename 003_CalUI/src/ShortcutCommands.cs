using System.Windows.Input;
using CalMAN_Workflow;

namespace CalUI
{
    /// <summary>
    /// A simple implemenation of key bindings
    /// </summary>
    public class ShortcutCommands
    {
        /// <summary>
        /// A reference to the main application context
        /// </summary>
        protected readonly AppContext MainAppContext;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="mainAppContext"></param>
        public ShortcutCommands(CalMAN_Workflow.AppContext mainAppContext)
        {
            MainAppContext = mainAppContext;
        }

        /// <summary>
        /// Handle the Keyboard shortcuts
        /// </summary>
        public void DoKeyboardShortcut(System.Windows.Input.KeyEventArgs e)
        {
            string Command = string.Empty;
            bool FastAction = false;

            //Alt-Num defined gray levels
            if (((Keyboard.Modifiers & ModifierKeys.Alt) > 0) && ((Keyboard.Modifiers & ModifierKeys.Control) == 0))
            {
                // The event is marked handled up front and un-marked in default, so unmapped keys
                // still reach other handlers.
                e.Handled = true;
                switch (e.SystemKey)
                {
                    // Alt+0 reads at 0 and Alt+F1..F10 step by 10 up to 100.
                    case Key.D0: Command = "METER.READSINGLEGRAYSCALE(0)"; break; //Take a single reading with gray scale brightness constant
                    case Key.F1: Command = "METER.READSINGLEGRAYSCALE(10)"; break; //Take a single reading with gray scale brightness constant
                    case Key.F2: Command = "METER.READSINGLEGRAYSCALE(20)"; break; //Take a single reading with gray scale brightness constant
                    case Key.F3: Command = "METER.READSINGLEGRAYSCALE(30)"; break; //Take a single reading with gray scale brightness constant
                    case Key.F4: Command = "METER.READSINGLEGRAYSCALE(40)"; break; //Take a single reading with gray scale brightness constant
                    case Key.F5: Command = "METER.READSINGLEGRAYSCALE(50)"; break; //Take a single reading with gray scale brightness constant
                    case Key.F6: Command = "METER.READSINGLEGRAYSCALE(60)"; break; //Take a single reading with gray scale brightness constant
                    case Key.F7: Command = "METER.READSINGLEGRAYSCALE(70)"; break; //Take a single reading with gray scale brightness constant
                    case Key.F8: Command = "METER.READSINGLEGRAYSCALE(80)"; break; //Take a single reading with gray scale brightness constant
                    case Key.F9: Command = "METER.READSINGLEGRAYSCALE(90)"; break; //Take a single reading with gray scale brightness constant
                    case Key.F10: Command = "METER.READSINGLEGRAYSCALE(100)"; break; //Take a single reading with gray scale brightness constant
                    case Key.Left: Command = "SOURCE.PREVIOUS()"; break; //Previous focus target
                    case Key.Right: Command = "SOURCE.NEXT()"; break; //next focus target
                    case Key.Up: Command = "METER.READSINGLE()"; break; //Take a single reading
                    case Key.Down: Command = "METER.READCONTINUOUS()"; break; //Read continuously
                    case Key.D: Command = "WORKFLOW.TOGGLE_DESIGN_MODE"; break; //Toggle design mode 
                    default: e.Handled = false; break;
                }
            }
            //Ctrl shortcuts (save)
            else
                if (((Keyboard.Modifiers & ModifierKeys.Control) > 0) && ((Keyboard.Modifiers & ModifierKeys.Alt) == 0))
            { 
                e.Handled = true;
                switch (e.Key)
                {
                    case Key.S: Command = "WORKFLOW.SAVE_DATA"; break; //Save 
                    case Key.W: Command = "WORKFLOW.SAVE_WORKFLOW"; break; //Save
                    default: e.Handled = false; break;
                }
            }
            // Ctrl-Alt
            else
                if (((Keyboard.Modifiers & ModifierKeys.Control) > 0) && ((Keyboard.Modifiers & ModifierKeys.Alt) > 0))
                {
                    e.Handled = true;
                    switch (e.Key)
                    {
                        // Deliberately throws, so this combination raises an unhandled exception
                        // on purpose.
                        case Key.E: throw new System.Exception("Ctrl-Alt-E Generates this exception");
                        default: e.Handled = false; break;
                    }
                }
                //### Without any modifier
                else
                {
                    e.Handled = true;
                    switch (e.Key)
                    {
                        case Key.F4: Command = "METER.BLACKREAD"; break;
                        case Key.F5: Command = "METER.READSINGLE()"; break;
                        case Key.F6: Command = "METER.READCONTINUOUS()"; break;
                        case Key.F7: Command = "METER.READSINGLEGRAYSCALE(30)"; break;
                        case Key.F8: Command = "METER.READSINGLEGRAYSCALE(80)"; break;
                        case Key.F9: Command = "METER.STOP"; break;
                        case Key.F10: Command = "METER.READALL"; break;
                        // F10 alone is reported as a system key (menu activation), so it shows up
                        // here as Key.System and has to be checked through SystemKey.
                        case Key.System:
                            if (e.SystemKey == Key.F10)
                            {
                                Command = "METER.READALL"; break;
                            }
                            // Any other system key yields no command, yet the event stays marked
                            // handled.
                            break;                            
                        case Key.Escape: Command = "METER.STOP"; FastAction = true; break;
                        default: e.Handled = false; break;
                    }
                }

            //Post work
            if (!string.IsNullOrEmpty(Command))//This should be the ONLY write to CommandText
            {
                if (FastAction)
                {
                    AppActions.PerformAction(Command, MainAppContext, MainAppContext.CurrentIOContext);
                }
                else
                {
                    AppActions.PerformAction(Command, MainAppContext, MainAppContext.CurrentIOContext);                   
                }
            }
        }


    }
}
