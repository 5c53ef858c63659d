using System;

namespace RaltaRia
{
	/// <summary>
	/// Wraps a dictionary whose "Width" entry may be a number or an indirect reference to one.
	/// </summary>
	internal class NAPDescendantFontDictionaryCIDToGIDMap
	{
		public RaltaRiaNavigator mNav; // must not be deleted
        // when mNav has been valide in constructor then valid prevails utill end of live.
        // the lifecycle of NAPDescendantFontDictionaryCIDToGIDMap does not handle the lifecycle of mNav

		/// <summary>Calls initWithNavigator</summary>
		/// <param name="pNav"></param>
		public NAPDescendantFontDictionaryCIDToGIDMap(RaltaRiaNavigator pNav)
		{
			mNav = new RaltaRiaNavigator();
			mNav.initWithNavigator(pNav);
		}
		
		public NAPDescendantFontDictionaryCIDToGIDMap()
		{
            mNav = new RaltaRiaNavigator();
		}

        public double getWidth()
        {
            RaltaRiaDictionary lDictionary = new RaltaRiaDictionary();

            lDictionary.initialize(mNav);
            RaltaRiaNavigator lValue = new RaltaRiaNavigator();
            // A missing "Width" throws; callers that may lack it should ask hasWidth first.
            if (!lDictionary.getKey("Width", lValue))
            {
                throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
            }
            if (lValue.getType() == PDFObjectType.ePDFIndirectReference)
            {
                RaltaRiaIndirectReference lIndirectReference = new RaltaRiaIndirectReference();
                lIndirectReference.initialize(lValue);
                // The reference is resolved into the same navigator, replacing the reference with
                // the referenced object before the header is skipped.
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
            RaltaRiaDictionary lDictionary = new RaltaRiaDictionary();

            lDictionary.initialize(mNav);
            RaltaRiaNavigator lValue = new RaltaRiaNavigator();
            return lDictionary.getKey("Width", lValue);
        }

        public bool removeWidth()
        {
            return true;
        }

        public void setWidth(double pObject)
        {
            RaltaRiaDictionary lDictionary = new RaltaRiaDictionary();

            lDictionary.initialize(mNav);
            lDictionary.setKey("Width", pObject, true);
        }

        /// <summary>
        /// Builds a new dictionary and writes "Width" in one step, so the entry exists from the
        /// start.
        /// </summary>
        public void initialize(double pWidth)
        {
            mNav.initializeObject(PDFObjectType.ePDFDictionary);
            setWidth(pWidth);
        }
	}
}
