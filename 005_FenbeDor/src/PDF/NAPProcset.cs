/*
 * Wraps a PDF procedure-set object in a navigator; initialize only marks it as a dictionary, and
 * no entries are read or written.
 */
namespace PDF
{
    internal class NAPProcset
    {
        public PDFNavigator mNav;
        public NAPProcset(PDFNavigator pNav) { mNav = new PDFNavigator(); mNav.initWithNavigator(pNav); }
        public NAPProcset() { mNav = new PDFNavigator(); }
        public void initialize()
        {
            mNav.initializeObject(PDFObjectType.ePDFDictionary);
        }
    }
}
