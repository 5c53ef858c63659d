namespace Cal.CalIO
{
    /// <summary>
    /// The target gamma curves of a gamut.
    /// </summary>
    public enum GammaFormulas
    {
        Power,
        BT1886,
        sRGB,
        L_Star,
        Promicron,
        Custom,
        Special_Measured
    }
}
