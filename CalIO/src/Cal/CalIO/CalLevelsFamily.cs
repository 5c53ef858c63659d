namespace Cal.CalIO
{
    /// <summary>
    /// A named family of stimulus level sets (one per bit depth and range).
    /// </summary>
    public class CalLevelsFamily
    {
        public string Key { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Whether the user may change or remove the family.
        /// </summary>
        public bool Edit { get; set; }

        /// <summary>
        /// The family's levels for each bit depth and range.
        /// </summary>
        public CalLevels[] currentLevels { get; set; }
    }
}
