using System;
namespace PDF
{
    /// <summary>
    /// DW2 entry of a CID font: the default vertical metrics [v y w1 y] as a two-number array.
    /// </summary>
    class NAPDescendantFontDictionaryDW2
    {
        public PDFNavigator mNav;

        public NAPDescendantFontDictionaryDW2(PDFNavigator pNav)
        {
            mNav = new PDFNavigator();
            mNav.initWithNavigator(pNav);
        }

        public NAPDescendantFontDictionaryDW2()
        {
            mNav = new PDFNavigator();
        }

        /// <summary>
        /// Makes mNav the array [pPositionY pAdvanceY].
        /// </summary>
        public void initialize(double pPositionY, double pAdvanceY)
        {
            mNav.initializeObject(PDFObjectType.ePDFArray);
            PDFArray lArray = new PDFArray();
            lArray.initialize(mNav);
            lArray.setItem(0, pPositionY);
            lArray.setItem(1, pAdvanceY);
        }
    }
}
