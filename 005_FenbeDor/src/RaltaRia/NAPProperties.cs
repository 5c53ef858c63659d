namespace RaltaRia
{
    class NAPProperties
    {
      public RaltaRiaNavigator mNav;



        public NAPProperties(RaltaRiaNavigator pNav)
        {
            // Keeps its own navigator, set up from pNav.
            mNav = new RaltaRiaNavigator();
            mNav.initWithNavigator(pNav);

        }
      public NAPProperties() {mNav = new RaltaRiaNavigator(); }

      
      public void initialize()
        {
            // Makes the navigated object a PDF dictionary.
            mNav.initializeObject(PDFObjectType.ePDFDictionary);
        }

    }
}
