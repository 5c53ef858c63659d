namespace RaltaRia
{
    /// <summary>
    /// Colour space given as an array, e.g. [/ICCBased 5 0 R]; it exposes no entries, only creation as an array.
    /// </summary>
    class NAPColorSpaceArray
    {
        public RaltaRiaNavigator mNav;

        public NAPColorSpaceArray(RaltaRiaNavigator pNav)
        {
            mNav = new RaltaRiaNavigator();
            mNav.initWithNavigator(pNav);
        }

        public NAPColorSpaceArray()
        {
            mNav = new RaltaRiaNavigator();
        }

        /// <summary>
        /// Makes mNav an empty array.
        /// </summary>
        public void initialize()
        {
            mNav.initializeObject(PDFObjectType.ePDFArray);
        }
    }
}
