namespace RalleRio
{
    /// <summary>
    /// Kinds of VTD tokens. Entry 0 of a table is the document itself and the navigators' root
    /// marker, so both names have the value 0.
    /// </summary>
    enum TokenType : byte
    {
        TOKEN_DOCUMENT = 0,
        TOKEN_ROOT_MARKER = 0,
        TOKEN_STARTING_TAG,
        TOKEN_ENDING_TAG,
        TOKEN_ATTR_NAME,
        TOKEN_ATTR_NS,
        TOKEN_ATTR_VAL,
        TOKEN_CHARACTER_DATA,
        TOKEN_COMMENT,
        TOKEN_PI_NAME,
        TOKEN_PI_VAL,
        TOKEN_DEC_ATTR_NAME,
        TOKEN_DEC_ATTR_VAL,
        TOKEN_CDATA_VAL,
        TOKEN_DTD_VAL,
        TOKEN_TEXT,
        TOKEN_UNDEFINED
    }
}
