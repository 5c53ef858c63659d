namespace Cal.CalIO
{
    /// <summary>
    /// The sound files of a reading, a finished series, and a reading above or below the last.
    /// </summary>
    public static class Sounds
    {
        public static string ReadOnePath { get; set; }

        public static string SeriesCompletePath { get; set; }

        public static string ReadIncreasePath { get; set; }

        public static string ReadDecreasePath { get; set; }
    }
}
