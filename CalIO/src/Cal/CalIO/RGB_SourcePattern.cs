namespace Cal.CalIO
{
    /// <summary>
    /// A full-field RGB pattern, in 8-bit or 10-bit codes.
    /// </summary>
    public class RGB_SourcePattern : ISourcePattern
    {
        public string MetaCommand
        {
            get { return "RGB"; }
        }

        public bool Is8Bit { get; set; }

        public int Red { get; set; }

        public int Green { get; set; }

        public int Blue { get; set; }

        public bool IsVideoLevel { get; set; }

        public double CommandWindowSize
        {
            get { return ActualWindowSize; }
        }

        /// <summary>
        /// The window the source shows, in percent of the screen; 100 is a full field.
        /// </summary>
        public double ActualWindowSize { get; set; } = 100;

        /// <summary>
        /// The average picture level the background keeps, in percent; 0 leaves it black.
        /// </summary>
        public double Apl { get; set; }

        public int Rows { get; set; } = 1;

        public int Cols { get; set; } = 1;
    }
}
