namespace RalleRio
{
    static class XMLCore
    {
        /// <summary>
        /// Error codes thrown by the element classes.
        /// </summary>
        public static class Error
        {
            /// <summary>
            /// Each code's value equals its name, so the string alone identifies the error wherever
            /// it is caught.
            /// </summary>
            public const string ERR_OBJECT_TYPE_MISMATCH = "ERR_OBJECT_TYPE_MISMATCH";
            public const string ERR_OBJECT_NOT_FOUND = "ERR_OBJECT_NOT_FOUND";
            public const string ERR_OBJECT_PARSE_ERROR = "ERR_OBJECT_PARSE_ERROR";
            public const string ERR_OBJECT_ATTRIBUTE_NOT_FOUND = "ERR_OBJECT_ATTRIBUTE_NOT_FOUND";
        }
    }
}
