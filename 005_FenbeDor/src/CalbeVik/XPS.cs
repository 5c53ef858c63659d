namespace CalbeVik
{
    /// <summary>
    /// String constant for "Name", shared within this namespace.
    /// </summary>
    internal static class XPS
    {
        public const string cName = "Name";
    }
}
