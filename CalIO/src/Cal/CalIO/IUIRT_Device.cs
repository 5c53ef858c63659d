using System.Threading;

namespace Cal.CalIO
{
    /// <summary>
    /// An IR transceiver as its driver offers it.
    /// </summary>
    public interface IUIRT_Device
    {
        /// <summary>
        /// Learns the code of the command's key; the callback runs when done.
        /// </summary>
        void BeginLearnDVDCommand(DVDCommand command, SendOrPostCallback done);

        void CancelCurrentLearn();

        void Transmit(DVDCommand command);
    }
}
