/*
 * Wraps a navigator for the Encode array of a function and has no element accessors; it can be
 * built on an existing navigator or set up as a new array.
 */
namespace PDF
{
    //----------------------------------------------------------------------------
    // NAPFunctionEncode
    //----------------------------------------------------------------------------
    /// <summary>
    /// Accessor for the Encode array of a function.
    /// </summary>
    internal class NAPFunctionEncode
    {
        public PDFNavigator mNav;

        public NAPFunctionEncode(PDFNavigator pNav)
        {
            mNav = new PDFNavigator();
            mNav.initWithNavigator(pNav);
        }

        public NAPFunctionEncode()
        {
            mNav = new PDFNavigator();
        }

        public void initialize()
        {
            // Makes mNav an array object, not a dictionary like the other accessors.
            mNav.initializeObject(PDFObjectType.ePDFArray);
        }
    }
}
