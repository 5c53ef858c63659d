using System;

namespace RaltaRia
{
	/// <summary>
	/// Dictionary of an ICC-based colour space. N is the number of colour components, for example 3
	/// for RGB data or 4 for CMYK.
	/// </summary>
	internal class NAPColorSpaceICC
    {
        public RaltaRiaNavigator mNav;

        public NAPColorSpaceICC(RaltaRiaNavigator pNav)
        {
            this.mNav = new RaltaRiaNavigator();
            this.mNav.initWithNavigator(pNav);
        }

        public NAPColorSpaceICC()
        {
            this.mNav = new RaltaRiaNavigator();
        }

        /// <summary>
        /// Throws when N is absent; an indirect value is resolved in place and read as a 32-bit
        /// integer.
        /// </summary>
        public int getN()
        {
            RaltaRiaDictionary dictionary = new RaltaRiaDictionary();
            dictionary.initialize(this.mNav);
            RaltaRiaNavigator pNav = new RaltaRiaNavigator();
            if (!dictionary.getKey("N", pNav))
            {
                throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
            }
            if (pNav.getType() == PDFObjectType.ePDFIndirectReference)
            {
                RaltaRiaIndirectReference pdfindirectReference = new RaltaRiaIndirectReference();
                pdfindirectReference.initialize(pNav);
                if (!pdfindirectReference.resolve(pNav))
                {
                    throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                pNav.advanceObjHeader();
            }
            return pNav.asInt32();
        }

        public bool hasN()
        {
            RaltaRiaDictionary dictionary = new RaltaRiaDictionary();
            dictionary.initialize(this.mNav);
            RaltaRiaNavigator pNav = new RaltaRiaNavigator();
            return dictionary.getKey("N", pNav);
        }

        public bool removeN()
        {
            return true;
        }

        public void setN(int pObject)
        {
            RaltaRiaDictionary dictionary = new RaltaRiaDictionary();
            dictionary.initialize(this.mNav);
            dictionary.setKey("N", pObject, true);
        }

        /// <summary>
        /// Alternate is read with asString, so callers receive its text form. Throws when the key
        /// is absent.
        /// </summary>
        public string getAlternate()
        {
            RaltaRiaDictionary dictionary = new RaltaRiaDictionary();
            dictionary.initialize(this.mNav);
            RaltaRiaNavigator pNav = new RaltaRiaNavigator();
            if (!dictionary.getKey("Alternate", pNav))
            {
                throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
            }
            if (pNav.getType() == PDFObjectType.ePDFIndirectReference)
            {
                RaltaRiaIndirectReference pdfindirectReference = new RaltaRiaIndirectReference();
                pdfindirectReference.initialize(pNav);
                if (!pdfindirectReference.resolve(pNav))
                {
                    throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                pNav.advanceObjHeader();
            }
            return pNav.asString();
        }

        public bool hasAlternate()
        {
            RaltaRiaDictionary dictionary = new RaltaRiaDictionary();
            dictionary.initialize(this.mNav);
            RaltaRiaNavigator pNav = new RaltaRiaNavigator();
            return dictionary.getKey("Alternate", pNav);
        }

        public bool removeAlternate()
        {
            return true;
        }

        public void setAlternate(string pObject)
        {
            RaltaRiaDictionary dictionary = new RaltaRiaDictionary();
            dictionary.initialize(this.mNav);
            dictionary.setKey("Alternate", pObject, true);
        }

        /// <summary>
        /// Sets only N; Alternate stays absent until setAlternate is called.
        /// </summary>
        public void initialize(int pN)
        {
            this.mNav.initializeObject(PDFObjectType.ePDFDictionary);
            this.setN(pN);
        }
    }
}
