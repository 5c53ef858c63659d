namespace PDF
{
    /// <summary>
    /// Range array of a function; it exposes no entries, only creation as an array.
    /// </summary>
    class NAPFunctionRange
    {
        public PDFNavigator mNav;

        public NAPFunctionRange(PDFNavigator pNav)
        {
            mNav = new PDFNavigator();
            mNav.initWithNavigator(pNav);
        }

        public NAPFunctionRange()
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
