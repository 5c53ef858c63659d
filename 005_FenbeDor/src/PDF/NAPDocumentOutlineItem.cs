/*
 * Wraps a navigator for a single outline entry and offers no key accessors; it can be built on an
 * existing navigator or have its own navigator set up as an empty dictionary.
 */
namespace PDF
{
    //----------------------------------------------------------------------------
    // NAPDocumentOutlineItem
    //----------------------------------------------------------------------------
    /// <summary>
    /// Accessor for an entry of the document outline.
    /// </summary>
    internal class NAPDocumentOutlineItem
    {
        public PDFNavigator mNav;

        public NAPDocumentOutlineItem(PDFNavigator pNav)
        {
            mNav = new PDFNavigator();
            mNav.initWithNavigator(pNav);
        }

        public NAPDocumentOutlineItem()
        {
            mNav = new PDFNavigator();
        }

        /// <summary>
        /// Gives the navigator of a parameterless instance a dictionary to hold.
        /// </summary>
        public void initialize()
        {
            mNav.initializeObject(PDFObjectType.ePDFDictionary);
        }
    }
}
