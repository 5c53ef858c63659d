namespace CalMAN_Workflow
{
    /// <summary>
    /// Shape options for an alias region.
    /// </summary>
    public enum AliasShape
    {
        TopLeftTriangle,
        TopRightTriangle,
        BottomLeftTriangle,
        BottomRightTriangle,
        LeftRightTrapazoid,
        TopBottomTrapazoid,
        NoShape
    }

    /// <summary>
    /// Which workflow the application loads at start.
    /// </summary>
    public enum AppWorkflowLoadModes
    {
        NoWorkflow,
        LoadLast,
        LoadSpecific
    }

    /// <summary>
    /// Kinds of automatic calibration run.
    /// </summary>
    public enum AutoCalTypes
    {
        Grayscale,
        CutsAndGains,
        Gamut,
        GamutSaturation,
        Cube
    }

    public enum BrushTypes
    {
        Solid,
        Gradient
    }

    public enum ButtonTypes
    {
        ImageButton,
        TextButton
    }

    /// <summary>
    /// Color spaces available for 3D plots.
    /// </summary>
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

    /// <summary>
    /// Field separators for CSV export; Other means a user-chosen character.
    /// </summary>
    public enum CSV_DelimeterOptions
    {
        Comma,
        Tab,
        SemiColon,
        Other
    }
}
