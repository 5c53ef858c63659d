using System;
using System.Linq;

namespace Cal.CalIO
{
    /// <summary>
    /// A disc player model with the IR codes of its keys, one command per key.
    /// </summary>
    public class DVDPlayer
    {
        public DVDPlayer()
            : this(string.Empty, string.Empty)
        {
        }

        public DVDPlayer(string manufacture, string model)
        {
            Manufacture = manufacture;
            Model = model;
            Editable = true;
            Commands = Enum.GetValues(typeof(DVDCommands)).Cast<DVDCommands>().Select(key => new DVDCommand(key)).ToArray();
        }

        public string Manufacture { get; set; }

        public string Model { get; set; }

        /// <summary>
        /// Players shipped with the application are not editable.
        /// </summary>
        public bool Editable { get; set; }

        public DVDCommand[] Commands { get; set; }

        public void CopyCommandsFrom(DVDPlayer other)
        {
            foreach (DVDCommand command in Commands)
            {
                DVDCommand source = other.Commands.FirstOrDefault(c => c.Command == command.Command);
                if (source != null)
                {
                    command.Code = source.Code;
                }
            }
        }
    }
}
