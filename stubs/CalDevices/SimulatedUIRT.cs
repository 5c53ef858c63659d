// Stand-in for an IR transceiver: learns, for each disc-player key it is asked, the code a simulated remote sends for that key, and sends learnt codes.
using System;
using System.Threading;
using Cal.CalIO;

namespace CalDevices
{
    public class SimulatedUIRT : IUIRT_Device
    {
        /// <summary>
        /// The address byte of the simulated remote; each key sends it with the key's number.
        /// </summary>
        private const byte RemoteAddress = 0x7B;

        /// <summary>
        /// Milliseconds until the simulated remote's key is pressed after a learn starts.
        /// </summary>
        private const int KeyPressDelay = 100;

        private readonly object learnLock = new object();
        private ManualResetEvent cancelLearn;

        /// <summary>
        /// The code sent last; null until one is sent.
        /// </summary>
        public string LastSent { get; private set; }

        /// <summary>
        /// Learns on a worker thread: when the key is pressed the command takes the remote's code
        /// for it; a cancelled learn leaves the command's code as it was, and a learn with no
        /// command (no key chosen) ends without a code. The callback runs either way, with the
        /// command.
        /// </summary>
        public void BeginLearnDVDCommand(DVDCommand command, SendOrPostCallback done)
        {
            ManualResetEvent cancel = new ManualResetEvent(false);
            lock (learnLock)
            {
                cancelLearn = cancel;
            }
            ThreadPool.QueueUserWorkItem(state =>
            {
                if (!cancel.WaitOne(KeyPressDelay) && command != null)
                {
                    command.Code = RemoteCode(command.Command);
                }
                lock (learnLock)
                {
                    if (cancelLearn == cancel)
                    {
                        cancelLearn = null;
                    }
                }
                cancel.Close();
                done(command);
            });
        }

        public void CancelCurrentLearn()
        {
            lock (learnLock)
            {
                if (cancelLearn != null)
                {
                    cancelLearn.Set();
                }
            }
        }

        /// <summary>
        /// Sends the command's learnt code; a command without one can't be sent.
        /// </summary>
        public void Transmit(DVDCommand command)
        {
            if (string.IsNullOrEmpty(command.Code))
            {
                throw new InvalidOperationException("No code learnt for " + command.Command);
            }
            LastSent = command.Code;
        }

        /// <summary>
        /// The remote's frame for a key: address, inverted address, key number, inverted key
        /// number, in hex (Play: 7B8408F7).
        /// </summary>
        private static string RemoteCode(DVDCommands key)
        {
            byte number = (byte)key;
            return string.Format("{0:X2}{1:X2}{2:X2}{3:X2}", RemoteAddress, RemoteAddress ^ 0xFF, number, number ^ 0xFF);
        }
    }
}
