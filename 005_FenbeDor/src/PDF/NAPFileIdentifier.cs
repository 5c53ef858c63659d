namespace PDF
{
    /// <summary>
    /// ID array of the trailer: two file identifier strings.
    /// </summary>
    class NAPFileIdentifier
    {
        public PDFNavigator mNav;

        public NAPFileIdentifier(PDFNavigator pNav)
        {
            mNav = new PDFNavigator();
            mNav.initWithNavigator(pNav);
        }

        public NAPFileIdentifier()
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
