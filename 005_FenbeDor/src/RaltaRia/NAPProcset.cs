namespace RaltaRia
{
    /// <summary>
    /// Procedure-set wrapper; initialize only turns mNav into an empty dictionary.
    /// </summary>
    internal class NAPProcset
    {
        public RaltaRiaNavigator mNav;
        public NAPProcset(RaltaRiaNavigator pNav) { mNav = new RaltaRiaNavigator(); mNav.initWithNavigator(pNav); }
        public NAPProcset() { mNav = new RaltaRiaNavigator(); }
        public void initialize()
        {
            mNav.initializeObject(PDFObjectType.ePDFDictionary);
        }
    }
}
