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
    }
}
