namespace RaltaRia
{
    /// <summary>
    /// Wraps a function domain array; it exposes no entries, only creation as an array.
    /// </summary>
    class NAPFunctionDomain
    {
        #region Constructors

        public RaltaRiaNavigator mNav;

        public NAPFunctionDomain(RaltaRiaNavigator pNav)
        {
            mNav = new RaltaRiaNavigator();
            mNav.initWithNavigator(pNav);
        }

        public NAPFunctionDomain()
        {
            mNav = new RaltaRiaNavigator();
        }

        #endregion
        #region Members

        #endregion

        /// <summary>
        /// Makes mNav an empty array; the navigator must not already hold another object.
        /// </summary>
        public void initialize()
        {
            mNav.initializeObject(PDFObjectType.ePDFArray);
        }
    }
}
