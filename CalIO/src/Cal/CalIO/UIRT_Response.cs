namespace Cal.CalIO
{
    /// <summary>
    /// The IR transceiver that learns and sends disc-player codes, with its state; without one
    /// the device is null and the state not connected.
    /// </summary>
    public class UIRT_Response
    {
        public UIRT_Response(IUIRT_Device uirt)
        {
            UIRT = uirt;
            Status = uirt == null ? HardwareConnectionStatus.NotConnected : HardwareConnectionStatus.Good;
        }

        public IUIRT_Device UIRT { get; private set; }

        public HardwareConnectionStatus Status { get; private set; }
    }
}
