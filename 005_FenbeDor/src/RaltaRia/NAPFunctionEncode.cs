namespace RaltaRia
{
    //----------------------------------------------------------------------------
    // NAPFunctionEncode
    //----------------------------------------------------------------------------
    /// <summary>
    /// Accessor for the Encode array of a function.
    /// </summary>
    internal class NAPFunctionEncode
    {
        public RaltaRiaNavigator mNav;

        public NAPFunctionEncode(RaltaRiaNavigator pNav)
        {
            mNav = new RaltaRiaNavigator();
            mNav.initWithNavigator(pNav);
        }

        public NAPFunctionEncode()
        {
            mNav = new RaltaRiaNavigator();
        }

        /// <summary>
        /// Makes the navigated object an array. Use it after the parameterless constructor, which
        /// leaves mNav without an object.
        /// </summary>
        public void initialize()
        {
            mNav.initializeObject(PDFObjectType.ePDFArray);
        }
    }
}
