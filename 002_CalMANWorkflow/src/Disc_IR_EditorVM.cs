/*
 * Backs an editor for the IR command sets of DVD players, keeping a selected player and selected
 * command for the view to bind to. Players are stored in and read from the configuration manager,
 * and the view is told to re-read the list through SupportedDVDPlayers after each add, copy or
 * remove. Setting CurrentPlayer also sets CurrentCommand, which in turn raises CommandInstruction,
 * so one player change updates all three bindings. StartLearn sets InLearn and hands
 * FinishIRCommand to the UIRT as the callback that clears it.
 */
using System;
using System.Linq;
using Cal.CalIO;
using System.ComponentModel;

namespace CalMAN_Workflow
{
    public class Disc_IR_EditorVM : INotifyPropertyChanged
    {
        // Needed for base objects;
        ChildWindowBaseVM theAppContext;

        /// <summary>
        /// Comes from the app context in the constructor; the player list itself lives here, and
        /// this class only reads it or asks it to add or remove.
        /// </summary>
        ConfigurationManager configManager;
        ContextManager contextManager;

        // For looking stuff up in the config manager:
        UIRT_Response myUIRT;

        // The curretn player
        DVDPlayer currentPlayer;
        DVDCommand currentCommand;
        /// <summary>
        /// Set only by StartLearn and cleared only by FinishIRCommand; views read it through
        /// InLearn.
        /// </summary>
        bool inLearn = false;

        public event PropertyChangedEventHandler PropertyChanged;

        public Disc_IR_EditorVM(ChildWindowBaseVM theAppContext)
        {
            // set up configManager and contextManager:
            this.theAppContext = theAppContext;
            this.contextManager = theAppContext.TheContextManager;
            this.configManager = theAppContext.TheConfigurationManager;

            myUIRT = configManager.GetUIRT();
            // No handler can be attached before the constructor returns, so only code reading
            // MyUIRT after construction sees this value.
            OnPropertyChanged("MyUIRT");

            // FirstOrDefault gives null when no players are configured, and the setter then sets
            // the command to null as well.
            CurrentPlayer = configManager.SupportedDVDPlayers.FirstOrDefault();
        }

        public void AddNewPlayer()
        {
            // The same localized placeholder text is used for both the manufacturer and the model.
            var newPlayer = new DVDPlayer(Localizer.LOC("DISC_EDITOR_UNKNOWN"), Localizer.LOC("DISC_EDITOR_UNKNOWN"));
            configManager.AddDVDPlayer(newPlayer);
            // The list is refreshed before the new player is selected, so the new item is already
            // in the bound list when the selection changes to it.
            OnPropertyChanged("SupportedDVDPlayers");
            CurrentPlayer = newPlayer;
        }

        public void CopyCurrentPlayer()
        {
            // The localized prefix is joined directly to the manufacturer name, with nothing added
            // between them; the model is copied unchanged.
            var newPlayer = new DVDPlayer(Localizer.LOC("DISC_EDITOR_COPY_OF") + currentPlayer.Manufacture, currentPlayer.Model);
            // The commands are copied before the player is selected, because the CurrentPlayer
            // setter reads Commands[0] from the new player.
            newPlayer.CopyCommandsFrom(currentPlayer);
            configManager.AddDVDPlayer(newPlayer);
            OnPropertyChanged("SupportedDVDPlayers");
            CurrentPlayer = newPlayer;
        }

        public void RemoveCurrentPlayer()
        {
            // A player that is not editable stays in the configuration, but the selection below
            // still moves to the first player.
            if (currentPlayer.Editable)
            {
                configManager.RemoveDVDPlayer(currentPlayer);
            }

            // Becomes null when the list is now empty, which also clears CurrentCommand.
            CurrentPlayer = configManager.SupportedDVDPlayers.FirstOrDefault();
            OnPropertyChanged("SupportedDVDPlayers");
        }

        // Interface for Disc_IR_Editor:
        public ChildWindowBaseVM TheAppContext { get { return this.theAppContext; } }

        /// <summary>
        /// Each read builds a new array from the configuration manager, so a view sees changes only
        /// when it reads again after the SupportedDVDPlayers notification.
        /// </summary>
        public DVDPlayer[] SupportedDVDPlayers { get { return configManager.SupportedDVDPlayers.ToArray(); } }

        public DVDPlayer CurrentPlayer
        {
            get
            {
                return this.currentPlayer;
            }
            set
            {
                // Changing the player always selects its first command, so every player must have
                // at least one command; a null player clears the command.
                if (currentPlayer != value)
                {
                    currentPlayer = value;
                    OnPropertyChanged("CurrentPlayer");
                    CurrentCommand = currentPlayer != null ? currentPlayer.Commands[0] : null;
                }
            }
        }

        public DVDCommand CurrentCommand
        {
            get
            {
                return this.currentCommand;
            }
            set
            {
                // Setting the same command again raises no notifications.
                if (currentCommand != value)
                {
                    currentCommand = value;
                    OnPropertyChanged("CurrentCommand");
                    OnPropertyChanged("CommandInstruction");
                }
            }
        }

        public bool InLearn { get { return this.inLearn; } }

        public string CommandInstruction
        {
            get
            {
                if (currentCommand != null)
                {
                    // The localized template has its literal "{0}" text replaced by the command's
                    // display name; no other placeholders are filled in.
                    return Localizer.LOC("DISC_EDITOR_INSTRUCTION").Replace("{0}", ConvertorHelpers.DVDCommandToString(currentCommand.Command));
                }
                return "";
            }
        }

        /// <summary>
        /// Reads the status stored on the last UIRT response, which changes only in the constructor
        /// and in ConnectUIRT.
        /// </summary>
        public bool IR_Available { get { return myUIRT.Status == HardwareConnectionStatus.Good; } }

        public bool ConnectUIRT()
        {
            // Asks the configuration manager again for the UIRT instead of reusing the earlier
            // response, so a device attached later can be found.
            myUIRT = configManager.GetUIRT();
            OnPropertyChanged("MyUIRT");
            OnPropertyChanged("IR_Available");
            return myUIRT.Status == HardwareConnectionStatus.Good;
        }

        public UIRT_Response MyUIRT { get { return myUIRT; } }

        public void CancelLearn()
        {
            // This method leaves inLearn as it is; only FinishIRCommand clears it.
            myUIRT.UIRT.CancelCurrentLearn();
        }

        public void StartLearn()
        {
            inLearn = true;
            OnPropertyChanged("InLearn");
            // The learn is made for the currently selected command, and FinishIRCommand is passed
            // as the completion callback.
            myUIRT.UIRT.BeginLearnDVDCommand(currentCommand, FinishIRCommand);
        }

        /// <summary>
        /// The state argument is not read; all this method does is clear the learn flag and notify.
        /// </summary>
        protected void FinishIRCommand(Object state)
        {
            inLearn = false;
            OnPropertyChanged("InLearn");
        }

        private void OnPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <summary>
    /// Maps each known DVD command to its localized label, and falls back to the enum member name
    /// for any command not listed.
    /// </summary>
    public static class ConvertorHelpers
    {
        public static string DVDCommandToString(DVDCommands command)
        {
            switch (command)
            {
                case DVDCommands.Menu:
                    return Localizer.LOC("DISC_EDITOR_Menu");
                case DVDCommands.Up:
                    return Localizer.LOC("DISC_EDITOR_Up");
                case DVDCommands.Down:
                    return Localizer.LOC("DISC_EDITOR_Down");
                case DVDCommands.Left:
                    return Localizer.LOC("DISC_EDITOR_Left");
                case DVDCommands.Right:
                    return Localizer.LOC("DISC_EDITOR_Right");
                case DVDCommands.Next:
                    return Localizer.LOC("DISC_EDITOR_Next");
                case DVDCommands.Prev:
                    return Localizer.LOC("DISC_EDITOR_Prev");
                case DVDCommands.Enter:
                    return Localizer.LOC("DISC_EDITOR_Enter");
                case DVDCommands.Play:
                    return Localizer.LOC("DISC_EDITOR_Play");
                case DVDCommands.Pause:
                    return Localizer.LOC("DISC_EDITOR_Pause");
                case DVDCommands.Stop:
                    return Localizer.LOC("DISC_EDITOR_Stop");
                default:
                    return command.ToString();
            }
        }
    }
}
