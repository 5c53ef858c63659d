/*
 * Typed accessor over an ICC color space dictionary, reached through its own PDFNavigator. The
 * getters wrap mNav in a new PDFDictionary, look up the key and follow an indirect reference if
 * there is one. They then read N as an integer or Alternate as a string. The setters write the
 * value directly under the key. On a new object, initialize must run first, because it turns mNav
 * into a dictionary and writes N.
 */
using System;

namespace PDF
{
	internal class NAPColorSpaceICC
    {
        /// <summary>
        /// Positioned on the color space dictionary; every accessor reads and writes through it.
        /// </summary>
        public PDFNavigator mNav;

        /// <summary>
        /// Builds a separate navigator from pNav instead of keeping pNav itself.
        /// </summary>
        public NAPColorSpaceICC(PDFNavigator pNav)
        {
            this.mNav = new PDFNavigator();
            this.mNav.initWithNavigator(pNav);
        }

        /// <summary>
        /// The navigator is not yet on any object; call initialize before using the accessors.
        /// </summary>
        public NAPColorSpaceICC()
        {
            this.mNav = new PDFNavigator();
        }

        /// <summary>
        /// Throws if N is missing. For an indirect reference, resolve moves pNav onto the target
        /// object, and advanceObjHeader steps past its header so asInt32 reads the value itself.
        /// </summary>
        public int getN()
        {
            PDFDictionary dictionary = new PDFDictionary();
            dictionary.initialize(this.mNav);
            PDFNavigator pNav = new PDFNavigator();
            if (!dictionary.getKey("N", pNav))
            {
                throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
            }
            if (pNav.getType() == PDFObjectType.ePDFIndirectReference)
            {
                PDFIndirectReference pdfindirectReference = new PDFIndirectReference();
                pdfindirectReference.initialize(pNav);
                if (!pdfindirectReference.resolve(pNav))
                {
                    throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                pNav.advanceObjHeader();
            }
            return pNav.asInt32();
        }

        /// <summary>
        /// Checks only that the key is present, not what type its value has.
        /// </summary>
        public bool hasN()
        {
            PDFDictionary dictionary = new PDFDictionary();
            dictionary.initialize(this.mNav);
            PDFNavigator pNav = new PDFNavigator();
            return dictionary.getKey("N", pNav);
        }

        public bool removeN()
        {
            return true;
        }

        /// <summary>
        /// Stores the integer inline in the dictionary, not as an indirect object.
        /// </summary>
        public void setN(int pObject)
        {
            PDFDictionary dictionary = new PDFDictionary();
            dictionary.initialize(this.mNav);
            dictionary.setKey("N", pObject, true);
        }

        /// <summary>
        /// Follows the same lookup and resolve path as getN, but returns the value as a string.
        /// </summary>
        public string getAlternate()
        {
            PDFDictionary dictionary = new PDFDictionary();
            dictionary.initialize(this.mNav);
            PDFNavigator pNav = new PDFNavigator();
            if (!dictionary.getKey("Alternate", pNav))
            {
                throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
            }
            if (pNav.getType() == PDFObjectType.ePDFIndirectReference)
            {
                PDFIndirectReference pdfindirectReference = new PDFIndirectReference();
                pdfindirectReference.initialize(pNav);
                if (!pdfindirectReference.resolve(pNav))
                {
                    throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                pNav.advanceObjHeader();
            }
            return pNav.asString();
        }

        /// <summary>
        /// Checks only that the key is present, not what type its value has.
        /// </summary>
        public bool hasAlternate()
        {
            PDFDictionary dictionary = new PDFDictionary();
            dictionary.initialize(this.mNav);
            PDFNavigator pNav = new PDFNavigator();
            return dictionary.getKey("Alternate", pNav);
        }

        public bool removeAlternate()
        {
            return true;
        }

        /// <summary>
        /// Stores the string inline in the dictionary, not as an indirect object.
        /// </summary>
        public void setAlternate(string pObject)
        {
            PDFDictionary dictionary = new PDFDictionary();
            dictionary.initialize(this.mNav);
            dictionary.setKey("Alternate", pObject, true);
        }

        /// <summary>
        /// Resets mNav to a new dictionary and then writes N; for example, initialize(3) leaves a
        /// dictionary whose N is 3.
        /// </summary>
        public void initialize(int pN)
        {
            this.mNav.initializeObject(PDFObjectType.ePDFDictionary);
            this.setN(pN);
        }
    }
}
