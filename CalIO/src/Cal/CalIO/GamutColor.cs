namespace Cal.CalIO
{
    /// <summary>
    /// The colours of a gamut, in the order of their measurement index.
    /// </summary>
    public enum GamutColor
    {
        White,
        Red,
        Green,
        Blue,
        Cyan,
        Magenta,
        Yellow,

        W = White,
        R = Red,
        G = Green,
        B = Blue
    }
}
