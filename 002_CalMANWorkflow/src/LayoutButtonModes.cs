/*
 * Toolbar button sets from full toolbar to none; Toolbar_Full is the default.
 */
namespace CalMAN_Workflow
{
    public enum LayoutButtonModes
    {
        Toolbar_Full,
        NoSpecialtyPatterns,
        StandardButtonsOnly,
        NavOnly,
        NoToolbar
    }
}
