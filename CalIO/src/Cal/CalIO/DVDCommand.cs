using System.ComponentModel;

namespace Cal.CalIO
{
    /// <summary>
    /// A disc-player key and the IR code learned for it (empty until learned).
    /// </summary>
    public class DVDCommand : INotifyPropertyChanged
    {
        private string code;

        /// <summary>
        /// This constructor leaves Code null rather than empty.
        /// </summary>
        public DVDCommand()
        {
        }

        public DVDCommand(DVDCommands command)
        {
            Command = command;
            Code = string.Empty;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public DVDCommands Command { get; set; }

        public string Code
        {
            get { return code; }
            set
            {
                // Setting the same code raises no change notification.
                if (code != value)
                {
                    code = value;
                    // The handler is copied first so that an unsubscribe between the check and the
                    // call cannot leave it null.
                    PropertyChangedEventHandler handler = PropertyChanged;
                    if (handler != null)
                    {
                        handler(this, new PropertyChangedEventArgs("Code"));
                    }
                }
            }
        }
    }
}
