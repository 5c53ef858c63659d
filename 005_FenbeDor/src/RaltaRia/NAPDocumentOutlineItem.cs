namespace RaltaRia
{
    //----------------------------------------------------------------------------
    // NAPDocumentOutlineItem
    //----------------------------------------------------------------------------
    /// <summary>
    /// Accessor for an entry of the document outline.
    /// </summary>
    internal class NAPDocumentOutlineItem
    {
        public RaltaRiaNavigator mNav;

        public NAPDocumentOutlineItem(RaltaRiaNavigator pNav)
        {
            mNav = new RaltaRiaNavigator();
            mNav.initWithNavigator(pNav);
        }

        public NAPDocumentOutlineItem()
        {
            mNav = new RaltaRiaNavigator();
        }

        /// <summary>
        /// Makes the navigated object a dictionary. Use it after the parameterless constructor,
        /// which leaves mNav without an object.
        /// </summary>
        public void initialize()
        {
            mNav.initializeObject(PDFObjectType.ePDFDictionary);
        }
    }
}
