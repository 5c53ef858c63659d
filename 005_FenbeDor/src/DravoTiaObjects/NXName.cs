namespace DravoTiaObjects
{
    /// <summary>
    /// Element names. Each value equals its identifier, for comparing node names.
    /// </summary>
    internal static class NXName
    {
        public const string Canvas = "Canvas";
        public const string Path = "Path";
        public const string Glyphs = "Glyphs";
        public const string DocumentReference = "DocumentReference";
    }
}
