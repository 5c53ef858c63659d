/*
 * Licence kinds with explicit values; zero, the default, matches none.
 */
namespace CalMAN_Workflow
{
    public enum LicenseTypes
    {
        AddOn = 1,
        Client = 2,
        Base = 99,
        Compound = 100
    }
}
