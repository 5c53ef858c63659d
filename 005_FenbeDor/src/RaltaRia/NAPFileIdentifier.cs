namespace RaltaRia
{
    /// <summary>
    /// ID array of the trailer: two file identifier strings.
    /// </summary>
    class NAPFileIdentifier
    {
        public RaltaRiaNavigator mNav;

        public NAPFileIdentifier(RaltaRiaNavigator pNav)
        {
            mNav = new RaltaRiaNavigator();
            mNav.initWithNavigator(pNav);
        }

        public NAPFileIdentifier()
        {
            mNav = new RaltaRiaNavigator();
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
