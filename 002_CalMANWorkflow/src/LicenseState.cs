/*
 * Licence states: enabled, disabled or inherited; Enabled is the default.
 */
namespace CalMAN_Workflow
{
    public enum LicenseState
    {
        Enabled,
        Disabled,
        Inherited
    }
}
