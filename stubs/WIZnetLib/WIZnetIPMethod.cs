// Stand-in for the WIZnet module library: how a module gets its IP address.
namespace WIZnetLib
{
    public enum WIZnetIPMethod
    {
        MANUAL,
        DHCP,
        PPPOE
    }
}
