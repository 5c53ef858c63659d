/*
 * Holds its own PDFNavigator. The navigator can be initialized from another navigator, and
 * initialize() sets it up as a PDF dictionary object.
 */
namespace PDF
{
    class NAPProperties
    {
      public PDFNavigator mNav;



        public NAPProperties(PDFNavigator pNav)
        {
            mNav = new PDFNavigator();
            mNav.initWithNavigator(pNav);

        }
      public NAPProperties() {mNav = new PDFNavigator(); }

      
      public void initialize()
        {
            mNav.initializeObject(PDFObjectType.ePDFDictionary);
        }

    }
}
