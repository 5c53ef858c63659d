namespace RaltaRia
{
    /// <summary>
    /// Functions array of a stitching function; it exposes no entries, only creation as an array.
    /// </summary>
    class NAPFunctionFunctions
    {
        public RaltaRiaNavigator mNav;

        public NAPFunctionFunctions(RaltaRiaNavigator pNav)
        {
            mNav = new RaltaRiaNavigator();
            mNav.initWithNavigator(pNav);
        }

        public NAPFunctionFunctions()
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
