namespace PDF
{
    /// <summary>
    /// Functions array of a stitching function; it exposes no entries, only creation as an array.
    /// </summary>
    class NAPFunctionFunctions
    {
        public PDFNavigator mNav;

        public NAPFunctionFunctions(PDFNavigator pNav)
        {
            mNav = new PDFNavigator();
            mNav.initWithNavigator(pNav);
        }

        public NAPFunctionFunctions()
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
