/*
 * Declares five plain enumerations for workflow load modes, auto-calibration kinds, button kinds,
 * 3D CIE plot spaces and CSV delimiter choices; members take implicit values from zero in order.
 */
namespace CalMAN_Workflow
{
    public enum AppWorkflowLoadModes
    {
        NoWorkflow,
        LoadLast,
        LoadSpecific
    }

    public enum AutoCalTypes
    {
        Grayscale,
        CutsAndGains,
        Gamut,
        GamutSaturation,
        Cube
    }

    public enum ButtonTypes
    {
        ImageButton,
        TextButton,
        ACTION
    }

    public enum CIEtypes_3D
    {
        uv,
        xy,
        ab,
        LUV,
        RGB_Stimulus,
        RGB_Linear,
        XYZ
    }

    public enum CSV_DelimeterOptions
    {
        Comma,
        Tab,
        SemiColon,
        Other
    }
}
