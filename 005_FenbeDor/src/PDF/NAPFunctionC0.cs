namespace PDF
{
    /// <summary>
    /// FunctionC0 Class
    /// </summary>
    class NAPFunctionC0
    {

        public PDFNavigator mNav;

        /// <summary>
        ///  ctor
        /// </summary>
        /// <param name="pNav">Navigator</param>
        public NAPFunctionC0(PDFNavigator pNav)
        {
            // The wrapper gets its own navigator, initialised from pNav, instead of holding pNav
            // itself.
            mNav = new PDFNavigator();
            mNav.initWithNavigator(pNav);
        }

        /// <summary>
        ///  ctor
        /// </summary>
        public NAPFunctionC0()
        {
            mNav = new PDFNavigator();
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
