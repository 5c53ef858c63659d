using System;
namespace RaltaRia
{
    /// <summary>
    /// DW2 entry of a CID font: the default vertical metrics [v y w1 y] as a two-number array.
    /// </summary>
    class NAPDescendantFontDictionaryDW2
    {
        public RaltaRiaNavigator mNav;

        public NAPDescendantFontDictionaryDW2(RaltaRiaNavigator pNav)
        {
            mNav = new RaltaRiaNavigator();
            mNav.initWithNavigator(pNav);
        }

        public NAPDescendantFontDictionaryDW2()
        {
            mNav = new RaltaRiaNavigator();
        }

        /// <summary>
        /// Makes mNav the array [pPositionY pAdvanceY].
        /// </summary>
        public void initialize(double pPositionY, double pAdvanceY)
        {
            mNav.initializeObject(PDFObjectType.ePDFArray);
            RaltaRiaArray lArray = new RaltaRiaArray();
            lArray.initialize(mNav);
            lArray.setItem((uint)0, pPositionY);
            lArray.setItem((uint)1, pAdvanceY);
        }
    }
}
