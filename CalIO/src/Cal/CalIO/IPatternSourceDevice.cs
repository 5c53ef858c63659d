namespace Cal.CalIO
{
    /// <summary>
    /// A pattern source (generator) as its driver offers it.
    /// </summary>
    public interface IPatternSourceDevice
    {
        string Name { get; }

        bool IsSimulated { get; }

        /// <summary>
        /// Shows a full-field colour; each channel from 0 to 1 of full drive.
        /// </summary>
        void ShowRGB(double red, double green, double blue);

        /// <summary>
        /// The source's own patterns, by key.
        /// </summary>
        string[] SpecialtyPatterns { get; }

        void ShowSpecialtyPattern(string key);

        /// <summary>
        /// How the source is resynchronised, as the source settings show it beside the Resync
        /// button; empty when it has no resync.
        /// </summary>
        string Resync { get; }
    }
}
