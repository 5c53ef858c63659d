namespace CalMAN_Workflow
{
    /// <summary>
    /// Kinds of pattern window.
    /// </summary>
    public enum PatternWindowTypes
    {
        RGB,
        Brightness,
        Gradient,
        Tint,
        Image,
        BrightnessRamp
    }
}
