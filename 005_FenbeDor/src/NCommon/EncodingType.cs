namespace NCommon
{
    /// <summary>
    /// Two choices. A default EncodingType value is utf8.
    /// </summary>
    internal enum EncodingType
    {
        utf8,
        utf16
    }
}
