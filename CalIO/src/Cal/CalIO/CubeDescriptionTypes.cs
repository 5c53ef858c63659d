namespace Cal.CalIO
{
    /// <summary>
    /// The factory gives LuminanceRamp its own description and builds a full cube for the others.
    /// </summary>
    public enum CubeDescriptionTypes
    {
        Standard,
        LuminanceRamp,
        DisplayChain
    }
}
