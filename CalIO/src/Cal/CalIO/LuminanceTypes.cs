namespace Cal.CalIO
{
    /// <summary>
    /// Which luminance an interactive adjustment changes: the whole (or one channel's) curve, or a
    /// single point of it.
    /// </summary>
    public enum LuminanceTypes
    {
        All,
        Red,
        Green,
        Blue,
        RGB_POINT,
        R_POINT,
        G_POINT,
        B_POINT
    }
}
