namespace RalleRio
{
    /// <summary>
    /// Values of EntryType.mParsed: FULL marks a token read from the source text, whose markup is
    /// in the source; 0 marks one created later.
    /// </summary>
    static class TokenNodeSize
    {
        public const byte FULL = 1;
    }
}
