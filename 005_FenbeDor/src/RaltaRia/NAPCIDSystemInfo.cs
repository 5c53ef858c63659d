namespace RaltaRia
{
    /// <summary>
    /// CIDSystemInfo dictionary of a CID font (Registry, Ordering, Supplement).
    /// </summary>
    class NAPCIDSystemInfo
    {
        public RaltaRiaNavigator mNav;

        public NAPCIDSystemInfo(RaltaRiaNavigator pNav)
        {
            mNav = new RaltaRiaNavigator();
            mNav.initWithNavigator(pNav);
        }

        public NAPCIDSystemInfo()
        {
            mNav = new RaltaRiaNavigator();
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
