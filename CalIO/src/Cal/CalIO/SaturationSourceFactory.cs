namespace Cal.CalIO
{
    public static class SaturationSourceFactory
    {
        /// <summary>
        /// Each call makes a new source; nothing is cached or shared.
        /// </summary>
        public static SaturationSource GetSaturationSource(SourceSaturationDescription description)
        {
            return new SaturationSource(description);
        }
    }
}
