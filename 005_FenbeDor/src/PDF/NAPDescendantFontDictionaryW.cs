using System;


using DravoTiaObjects;
using RalleRio;
using NCommon;

namespace PDF
{
    /// <summary>
    /// Width entry as a PDF array whose first item holds the width.
    /// </summary>
    class NAPDescendantFontDictionaryW
    {
        public PDFNavigator mNav;

        public NAPDescendantFontDictionaryW(PDFNavigator pNav)
        {
            mNav = new PDFNavigator();
            mNav.initWithNavigator(pNav);
        }
        public NAPDescendantFontDictionaryW() { mNav = new PDFNavigator(); }

        /// <summary>
        /// Throws ERR_PDF_OPTIONAL_KEY_NOT_FOUND when item 0 is missing. It throws
        /// ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE when that item is a reference that does not
        /// resolve.
        /// </summary>
        public double getWidth() 
        {
            PDFArray widths = new PDFArray();
            widths.initialize(mNav);
            PDFNavigator widthEntry;
            if (!widths.getItem(0, out widthEntry))
            {
                throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
            }
            if (widthEntry.getType() == PDFObjectType.ePDFIndirectReference)
            {
                PDFIndirectReference indirectReference = new PDFIndirectReference();
                indirectReference.initialize(widthEntry);
                if (!indirectReference.resolve(widthEntry))
                {
                    throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                // Only a resolved indirect entry is advanced before reading. A direct number is
                // read where it stands.
                widthEntry.advanceObjHeader();
            }
            return widthEntry.asNumber();

        }
        /// <summary>
        /// True exactly when item 0 exists. The item's type is not checked.
        /// </summary>
        public bool hasWidth() { PDFArray lArray = new PDFArray(); lArray.initialize(mNav); PDFNavigator lNav; if (!lArray.getItem(0, out lNav)) return false; ; return true; }
        public bool removeWidth() { return true; }
        public void setWidth(double pObject) { PDFArray lArray = new PDFArray(); lArray.initialize(mNav); lArray.setItem(0, pObject); }

        /// <summary>
        /// mNav must become an array before setWidth, because setWidth writes item 0 of that array.
        /// </summary>
        public void initialize(double pWidth) { mNav.initializeObject(PDFObjectType.ePDFArray); setWidth(pWidth); ; }
    }
}
