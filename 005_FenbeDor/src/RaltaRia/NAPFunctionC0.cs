namespace RaltaRia
{
    /// <summary>
    /// FunctionC0 Class
    /// </summary>
    class NAPFunctionC0
    {

        public RaltaRiaNavigator mNav;

        /// <summary>
        ///  ctor
        /// </summary>
        /// <param name="pNav">Navigator</param>
        public NAPFunctionC0(RaltaRiaNavigator pNav)
        {
            // The wrapper gets its own navigator, initialised from pNav, instead of holding pNav
            // itself.
            mNav = new RaltaRiaNavigator();
            mNav.initWithNavigator(pNav);
        }

        /// <summary>
        ///  ctor
        /// </summary>
        public NAPFunctionC0()
        {
            mNav = new RaltaRiaNavigator();
        }

        /// <summary>
        /// Initialize
        /// </summary>
        public void initialize()
        {
            // Makes the object an empty array.
            mNav.initializeObject(PDFObjectType.ePDFArray);
        }

    }
}
