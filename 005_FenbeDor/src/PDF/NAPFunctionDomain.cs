/*
 * Wraps a PDFNavigator, and initialize turns its object into a PDF array; the navigator-taking
 * constructor builds a new navigator set from the one passed in.
 */
namespace PDF
{
    class NAPFunctionDomain
    {
        #region Constructors

        public PDFNavigator mNav;

        public NAPFunctionDomain(PDFNavigator pNav)
        {
            mNav = new PDFNavigator();
            mNav.initWithNavigator(pNav);
        }

        public NAPFunctionDomain()
        {
            mNav = new PDFNavigator();
        }

        #endregion
        #region Members

        #endregion

        public void initialize()
        {
            mNav.initializeObject(PDFObjectType.ePDFArray);
        }
    }
}
