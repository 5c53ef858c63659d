namespace Cal.CalIO
{
    /// <summary>
    /// The kind of colour management a display offers.
    /// </summary>
    public enum CMS_ControlTypes
    {
        None,
        CMS_6_Vectors,
        HSL_Secondary,
        HSL_Tertiary,
        Saturation_Hue
    }
}
