namespace PDF
{
    /// <summary>
    /// DescendantFonts array of a Type0 font: one reference to its CID font.
    /// </summary>
    class NAPDescendantFontsArray
    {
        public PDFNavigator mNav;

        public NAPDescendantFontsArray(PDFNavigator pNav)
        {
            mNav = new PDFNavigator();
            mNav.initWithNavigator(pNav);
        }

        public NAPDescendantFontsArray()
        {
            mNav = new PDFNavigator();
        }

        /// <summary>
        /// Makes mNav an empty array.
        /// </summary>
        public void initialize()
        {
            mNav.initializeObject(PDFObjectType.ePDFArray);
        }
    }
}
