namespace RalleRio
{
    /// <summary>
    /// One token of a VTDTable. The parsed offset and length point into the source text, the
    /// current ones at the token's text now.
    /// </summary>
    struct EntryType
    {
        public byte mType;
        public byte mNestingDepth;
        public byte mParsed;
        public byte mPrefixLength;
        public uint mCurrentOffset;
        public uint mCurrentLength;
        public uint mParsedOffset;
        public uint mParsedLength;
        public uint mMisc1;
        public uint mInvariantID;
    }
}
