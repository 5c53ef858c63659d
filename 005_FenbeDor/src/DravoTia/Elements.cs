namespace DravoTia
{
    /// <summary>
    /// Element names for the markup. Each value is its identifier without the k prefix, so compare
    /// against these instead of literals.
    /// </summary>
    internal static class Elements
    {
        public const string kCanvas = "Canvas";
        public const string kGlyphs = "Glyphs";
        public const string kImageBrush = "ImageBrush";
        public const string kLinearGradientBrush = "LinearGradientBrush";
        public const string kMatrixTransform = "MatrixTransform";
        public const string kPath = "Path";
        public const string kPathGeometry = "PathGeometry";
        public const string kRadialGradientBrush = "RadialGradientBrush";
        public const string kSolidColorBrush = "SolidColorBrush";
        public const string kVisualBrush = "VisualBrush";
    }
}
