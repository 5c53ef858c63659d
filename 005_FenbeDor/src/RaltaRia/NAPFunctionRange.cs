namespace RaltaRia
{
    /// <summary>
    /// Range array of a function; it exposes no entries, only creation as an array.
    /// </summary>
    class NAPFunctionRange
    {
        public RaltaRiaNavigator mNav;

        public NAPFunctionRange(RaltaRiaNavigator pNav)
        {
            mNav = new RaltaRiaNavigator();
            mNav.initWithNavigator(pNav);
        }

        public NAPFunctionRange()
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
