namespace RaltaRia
{
    /// <summary>
    /// DescendantFonts array of a Type0 font: one reference to its CID font.
    /// </summary>
    class NAPDescendantFontsArray
    {
        public RaltaRiaNavigator mNav;

        public NAPDescendantFontsArray(RaltaRiaNavigator pNav)
        {
            mNav = new RaltaRiaNavigator();
            mNav.initWithNavigator(pNav);
        }

        public NAPDescendantFontsArray()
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
