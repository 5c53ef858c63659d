namespace DravoTiaObjects
{
    /// <summary>
    /// Element names of the children that NAXVisualBrush, NAXDocumentOutline and NAXCP_Resources
    /// look for.
    /// </summary>
    internal static class NXCN
    {
        public const string xCP_Transform = "VisualBrush.Transform";
        public const string xCP_Visual = "VisualBrush.Visual";
        public const string xOutlineEntry = "OutlineEntry";
        public const string xResourceDictionary = "ResourceDictionary";
    }
}
