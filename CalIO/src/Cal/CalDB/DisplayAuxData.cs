namespace Cal.CalDB
{
    /// <summary>
    /// What a display keeps besides its fields: the luminance range and primaries measured on it.
    /// </summary>
    public class DisplayAuxData
    {
        public double MinY { get; set; }
        public double MaxY { get; set; }
    }
}
