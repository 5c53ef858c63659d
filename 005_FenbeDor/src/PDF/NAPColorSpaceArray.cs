namespace PDF
{
    /// <summary>
    /// Colour space given as an array, e.g. [/ICCBased 5 0 R]; it exposes no entries, only creation as an array.
    /// </summary>
    class NAPColorSpaceArray
    {
        public PDFNavigator mNav;

        public NAPColorSpaceArray(PDFNavigator pNav)
        {
            mNav = new PDFNavigator();
            mNav.initWithNavigator(pNav);
        }

        public NAPColorSpaceArray()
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
