/*
 * Gives typed access to the Width entry of a PDF dictionary through its own navigator, which is
 * initialized from the one passed in. Reads resolve an indirect reference before taking the
 * number. initialize turns the navigator into a new dictionary holding only a width.
 */
using System;

namespace PDF
{
	internal class NAPDescendantFontDictionaryCIDToGIDMap
	{
		public PDFNavigator mNav; // must not be deleted
        // when mNav has been valide in constructor then valid prevails utill end of live.
        // the lifecycle of NAPDescendantFontDictionaryCIDToGIDMap does not handle the lifecycle of mNav

		/// <summary>Calls initWithNavigator</summary>
		/// <param name="pNav"></param>
		public NAPDescendantFontDictionaryCIDToGIDMap(PDFNavigator pNav)
		{
			mNav = new PDFNavigator();
			mNav.initWithNavigator(pNav);
		}
		
		public NAPDescendantFontDictionaryCIDToGIDMap()
		{
            mNav = new PDFNavigator();
		}

        public double getWidth()
        {
            PDFDictionary lDictionary = new PDFDictionary();

            lDictionary.initialize(mNav);
            PDFNavigator lValue = new PDFNavigator();
            // A missing key is an error here. Callers that can do without the key should check
            // hasWidth first.
            if (!lDictionary.getKey("Width", lValue))
            {
                throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
            }
            // An indirect reference is resolved into the same navigator and moved past the object
            // header, so asNumber reads the referenced value rather than the reference.
            if (lValue.getType() == PDFObjectType.ePDFIndirectReference)
            {
                PDFIndirectReference lIndirectReference = new PDFIndirectReference();
                lIndirectReference.initialize(lValue);
                if (!lIndirectReference.resolve(lValue))
                {
                    throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                lValue.advanceObjHeader();
            }
            return lValue.asNumber();
        }

        public bool hasWidth()
        {
            PDFDictionary lDictionary = new PDFDictionary();

            lDictionary.initialize(mNav);
            PDFNavigator lValue = new PDFNavigator();
            // This only tests that the key is present; an indirect value is not resolved or
            // checked.
            return lDictionary.getKey("Width", lValue);
        }

        public bool removeWidth()
        {
            return true;
        }

        public void setWidth(double pObject)
        {
            PDFDictionary lDictionary = new PDFDictionary();

            lDictionary.initialize(mNav);
            lDictionary.setKey("Width", pObject, true);
        }

        public void initialize(double pWidth)
        {
            // The navigator must be a dictionary before setWidth runs, because setWidth works on
            // it through PDFDictionary.
            mNav.initializeObject(PDFObjectType.ePDFDictionary);
            setWidth(pWidth);
        }
	}
}
