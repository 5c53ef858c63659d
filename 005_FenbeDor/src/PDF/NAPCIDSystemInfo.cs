namespace PDF
{
    /// <summary>
    /// CIDSystemInfo dictionary of a CID font (Registry, Ordering, Supplement).
    /// </summary>
    class NAPCIDSystemInfo
    {
        public PDFNavigator mNav;

        public NAPCIDSystemInfo(PDFNavigator pNav)
        {
            mNav = new PDFNavigator();
            mNav.initWithNavigator(pNav);
        }

        public NAPCIDSystemInfo()
        {
            mNav = new PDFNavigator();
        }

        /// <summary>
        /// Makes mNav an empty dictionary.
        /// </summary>
        public void initialize()
        {
            mNav.initializeObject(PDFObjectType.ePDFDictionary);
        }
    }
}
