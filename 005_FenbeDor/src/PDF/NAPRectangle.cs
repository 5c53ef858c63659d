using System;

namespace PDF
{
    /// <summary>
    /// Four-number array [llx lly urx ury]: a rectangle by its lower-left and upper-right corners,
    /// as in MediaBox, BBox and FontBBox. Items 0 to 3 map to llx, lly, urx and ury.
    /// </summary>
    internal class NAPRectangle
    {
        public PDFNavigator mNav;

        public NAPRectangle(PDFNavigator pNav)
        {
            this.mNav = new PDFNavigator();
            this.mNav.initWithNavigator(pNav);
        }

        public NAPRectangle()
        {
            this.mNav = new PDFNavigator();
        }

        /// <summary>
        /// Item pIndex as a number, an indirect item resolved first. Throws when the array is
        /// shorter.
        /// </summary>
        double getItem(uint pIndex)
        {
            PDFArray array = new PDFArray();
            array.initialize(this.mNav);
            PDFNavigator pObject;
            if (!array.getItem(pIndex, out pObject))
            {
                throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
            }
            if (pObject.getType() == PDFObjectType.ePDFIndirectReference)
            {
                PDFIndirectReference pdfindirectReference = new PDFIndirectReference();
                pdfindirectReference.initialize(pObject);
                if (!pdfindirectReference.resolve(pObject))
                {
                    throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                pObject.advanceObjHeader();
            }
            return pObject.asNumber();
        }

        void setItem(uint pIndex, double pObject)
        {
            PDFArray array = new PDFArray();
            array.initialize(this.mNav);
            array.setItem(pIndex, pObject);
        }

        public double getllx()
        {
            return getItem(0);
        }

        public double getlly()
        {
            return getItem(1);
        }

        public double geturx()
        {
            return getItem(2);
        }

        public double getury()
        {
            return getItem(3);
        }

        /// <summary>
        /// Creates the array, then writes the items in order: initialize(0, 0, 612, 792) gives
        /// [0 0 612 792].
        /// </summary>
        public void initialize(double pllx, double plly, double purx, double pury)
        {
            this.mNav.initializeObject(PDFObjectType.ePDFArray);
            this.setItem(0, pllx);
            this.setItem(1, plly);
            this.setItem(2, purx);
            this.setItem(3, pury);
        }
    }
}
