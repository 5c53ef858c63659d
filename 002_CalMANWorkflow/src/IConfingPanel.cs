/*
 * Configuration panel whose mode is one of the PreferencesPanelModes values.
 */
namespace CalMAN_Workflow
{
    public interface IConfingPanel
    {
        PreferencesPanelModes PanelMode { get; set; }
    }
}
