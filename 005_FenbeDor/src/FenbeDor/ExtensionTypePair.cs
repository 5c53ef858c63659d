namespace FenbeDor
{
    /// <summary>
    /// One entry of the content-type table: a file extension, its MIME type and the part type.
    /// </summary>
    struct ExtensionTypePair
    {
        public string mExtension;
        public string mString;
        public Part.Type mType;
    }
}
