// Stand-in for the wireless server's client library: an interface of an institution and its state.
namespace CCWirelessServerCiLib.Data_Objects
{
    public class AvailableInterface
    {
        public enum InterfaceStatus
        {
            Inactive,
            Online,
            Error
        }

        public AvailableInterface(string name, InterfaceStatus status)
        {
            Name = name;
            Status = status;
        }

        public string Name { get; }

        public InterfaceStatus Status { get; }
    }
}
