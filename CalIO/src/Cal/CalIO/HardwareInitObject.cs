namespace Cal.CalIO
{
    /// <summary>
    /// How to reach a device: the connection kind (IR, external program, serial port, network
    /// socket or DVD player) and its address.
    /// </summary>
    public abstract class HardwareInitObject
    {
        public bool IR { get; set; }

        public bool EXE { get; set; }

        public bool COMM { get; set; }

        public bool Socket { get; set; }

        public bool DVD { get; set; }

        public int CommPort { get; set; }

        public int CommGroup { get; set; }

        public int CommID { get; set; }

        public bool Addressable { get; set; }

        public string IP { get; set; }

        public int SocketPort { get; set; }

        public bool SupportsCalmanDiscovery { get; set; }

        public string Notes { get; set; }

        /// <summary>
        /// Milliseconds to wait after each command.
        /// </summary>
        public double Delay { get; set; }

        /// <summary>
        /// Takes the connection the settings kept.
        /// </summary>
        public void Restore(XML_HardwareInit saved)
        {
            IR = saved.Method == ConnectionMethod.IR;
            EXE = saved.Method == ConnectionMethod.Ext;
            COMM = saved.Method == ConnectionMethod.COMM;
            Socket = saved.Method == ConnectionMethod.Socket;
            int port;
            if (COMM && int.TryParse(saved.Argument, out port))
            {
                CommPort = port;
            }
            else
            {
                IP = saved.Argument;
            }
        }
    }
}
