namespace Cal.CalIO
{
    /// <summary>
    /// Units in which luminance is shown: candela per square metre or foot-lamberts.
    /// </summary>
    public enum LumaUnits
    {
        cdperm,
        fL
    }
}
