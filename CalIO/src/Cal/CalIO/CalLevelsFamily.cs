namespace Cal.CalIO
{
    /// <summary>
    /// A named family of stimulus level sets (one per bit depth and range).
    /// </summary>
    public class CalLevelsFamily
    {
        public string Key { get; set; }

        public string Name { get; set; }
    }
}
