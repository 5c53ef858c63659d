/*
 * Wraps a PDF graphics-state dictionary in mNav, whose entries are read and written by arbitrary
 * key name as graphics state parameter objects. Each call builds a PDFDictionary over mNav. getKey
 * follows an indirect reference before wrapping the value. createKey either allocates a new object
 * in mNav.mTable and stores an "id 0 R" reference, or references an existing parameter by its id
 * and generation.
 */
using System;
namespace PDF
{
    internal class NAPExtGState
    {
        public PDFNavigator mNav;
        public NAPExtGState(PDFNavigator pNav) { mNav = new PDFNavigator(); mNav.initWithNavigator(pNav); }
        public NAPExtGState() { mNav = new PDFNavigator(); }
        /// <summary>
        /// A missing key throws rather than returning null; hasKey tests for the key without
        /// throwing.
        /// </summary>
        public NAPGraphicsStateParameter getKey(string pKey)
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(mNav);
            PDFNavigator lObj = new PDFNavigator();
            if (!lDict.getKey(pKey, lObj))
            {
                throw new Exception("ERR_PDF_KEY_NOT_FOUND");
            }
            if (lObj.getType() == PDFObjectType.ePDFIndirectReference)
            {
                PDFIndirectReference lIndirectRef = new PDFIndirectReference();
                lIndirectRef.initialize(lObj);
                PDFNavigator lLocalObj = new PDFNavigator();
                if (!lIndirectRef.resolve(lLocalObj))
                {
                    throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                lLocalObj.advanceObjHeader();
                return new NAPGraphicsStateParameter(lLocalObj);
            }
            return new NAPGraphicsStateParameter(lObj);
        }
        public bool hasKey(string pKey)
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(mNav);
            PDFNavigator lObj = new PDFNavigator();
            if (!lDict.getKey(pKey, lObj))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// The new object gets generation 0 in its reference, e.g. object 5 gives "5 0 R".
        /// </summary>
        public NAPGraphicsStateParameter createKey(string pKey)
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(mNav);
            PDFNavigator lObj = new PDFNavigator();
            mNav.mTable.createObject(lObj);
            string lReference = lObj.mObjectIdentifier.ToString() + " 0 R";
            lDict.createKey(pKey, lReference);
            return new NAPGraphicsStateParameter(lObj);
        }
        public void setKey(string pKey, NAPGraphicsStateParameter pObject)
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(mNav);
            string lReference = pObject.mNav.mObjectIdentifier.ToString() + " " + pObject.mNav.mGenerationNumber.ToString() + " R";
            lDict.setKey(pKey, lReference, true);
        }
        public void createKey(string pKey, NAPGraphicsStateParameter pObject)
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(mNav);
            string lReference = pObject.mNav.mObjectIdentifier.ToString() + " " + pObject.mNav.mGenerationNumber.ToString() + " R";
            lDict.createKey(pKey, lReference);
        }
        public bool deleteKey(string pKey)
        {
            return false;
        }
        /// <summary>
        /// Makes mNav a dictionary object so that keys can be added to it.
        /// </summary>
        public void initialize()
        {
            mNav.initializeObject(PDFObjectType.ePDFDictionary);
        }
    }
}
