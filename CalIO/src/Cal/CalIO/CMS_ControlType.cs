namespace Cal.CalIO
{
    /// <summary>
    /// The kind of colour management an interactive chart drives.
    /// </summary>
    public enum CMS_ControlType
    {
        None = 0,
        NONE = None,
        CMS_6_Vectors,
        HSL_Secondary,
        HSL_Tertiary,
        Saturation_Hue
    }
}
