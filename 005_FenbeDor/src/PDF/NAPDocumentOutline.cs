/*
 * Reads and writes the keys of a PDF outline dictionary (Type, Count, First, Last) through the
 * navigator in mNav. Each accessor wraps mNav in a new PDFDictionary, looks the key up and follows
 * an indirect reference before reading the value. First and Last hold references to outline item
 * objects. The create methods allocate a new object in mNav.mTable and store an "id 0 R" reference
 * to it. The setters and the overloaded create methods instead reference an existing item by its
 * own id and generation.
 */
using System;
namespace PDF
{
    internal class NAPDocumentOutline
    {
        /// <summary>
        /// Position of the outline dictionary; every method reads or writes through it.
        /// </summary>
        public PDFNavigator mNav;
        /// <summary>
        /// Initialises a new navigator from pNav instead of storing pNav itself.
        /// </summary>
        public NAPDocumentOutline(PDFNavigator pNav) { mNav = new PDFNavigator(); mNav.initWithNavigator(pNav); }
        public NAPDocumentOutline() { mNav = new PDFNavigator(); }
        /// <summary>
        /// Returns the Type value as a string, or getDefaultType when the key is absent. An
        /// indirect reference is resolved into lObj itself, then advanceObjHeader moves past the
        /// object header so asString reads the value. A failed resolution throws.
        /// </summary>
        public string getType()
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(mNav);
            PDFNavigator lObj = new PDFNavigator();
            if (!lDict.getKey("Type", lObj))
            {
                return getDefaultType();
            }
            if (lObj.getType() == PDFObjectType.ePDFIndirectReference)
            {
                PDFIndirectReference lIndirectRef = new PDFIndirectReference();
                lIndirectRef.initialize(lObj);
                if (!lIndirectRef.resolve(lObj))
                {
                    throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                lObj.advanceObjHeader();
            }
            return lObj.asString();
        }
        public bool hasType()
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(mNav);
            PDFNavigator lObj = new PDFNavigator();
            if (!lDict.getKey("Type", lObj))
            {
                return false;
            }
            return true;
        }
        public bool removeType()
        {
            return true;
        }
        public void setType(string pObject)
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(mNav);
            lDict.setKey("Type", pObject, true);
        }
        public string getDefaultType()
        {
            return "/Outlines";
        }
        /// <summary>
        /// Unlike Type, a missing Count has no default and throws. The value is read as a 32-bit
        /// integer after any indirect reference is resolved.
        /// </summary>
        public int getCount()
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(mNav);
            PDFNavigator lObj = new PDFNavigator();
            if (!lDict.getKey("Count", lObj))
            {
                throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
            }
            if (lObj.getType() == PDFObjectType.ePDFIndirectReference)
            {
                PDFIndirectReference lIndirectRef = new PDFIndirectReference();
                lIndirectRef.initialize(lObj);
                if (!lIndirectRef.resolve(lObj))
                {
                    throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                lObj.advanceObjHeader();
            }
            return lObj.asInt32();
        }
        public bool hasCount()
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(mNav);
            PDFNavigator lObj = new PDFNavigator();
            if (!lDict.getKey("Count", lObj))
            {
                return false;
            }
            return true;
        }
        public bool removeCount()
        {
            return true;
        }
        public void setCount(int pObject)
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(mNav);
            lDict.setKey("Count", pObject, true);
        }
        /// <summary>
        /// Returns the item named by First, throwing if the key is missing. An indirect reference
        /// is resolved into a separate navigator and advanced past the object header before
        /// wrapping; a direct value is wrapped as found.
        /// </summary>
        public NAPDocumentOutlineItem getFirst()
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(mNav);
            PDFNavigator lObj = new PDFNavigator();
            if (!lDict.getKey("First", lObj))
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
                return new NAPDocumentOutlineItem(lLocalObj);
            }
            return new NAPDocumentOutlineItem(lObj);
        }
        public bool hasFirst()
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(mNav);
            PDFNavigator lObj = new PDFNavigator();
            if (!lDict.getKey("First", lObj))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Creates a new object in the same table as the outline and points First at it with
        /// generation 0, e.g. object 12 gives "12 0 R".
        /// </summary>
        public NAPDocumentOutlineItem createFirst()
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(mNav);
            PDFNavigator lObj = new PDFNavigator();
            mNav.mTable.createObject(lObj);
            string lReference = lObj.mObjectIdentifier.ToString() + " 0 R";
            lDict.createKey("First", lReference);
            return new NAPDocumentOutlineItem(lObj);
        }
        /// <summary>
        /// Writes a reference built from the item's own id and generation, e.g. id 7, generation 2
        /// gives "7 2 R".
        /// </summary>
        public void setFirst(NAPDocumentOutlineItem pObject)
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(mNav);
            string lReference = pObject.mNav.mObjectIdentifier.ToString() + " " + pObject.mNav.mGenerationNumber.ToString() + " R";
            lDict.setKey("First", lReference, true);
        }
        /// <summary>
        /// Builds the same reference as setFirst but adds it through createKey rather than setKey.
        /// </summary>
        public void createFirst(NAPDocumentOutlineItem pObject)
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(mNav);
            string lReference = pObject.mNav.mObjectIdentifier.ToString() + " " + pObject.mNav.mGenerationNumber.ToString() + " R";
            lDict.createKey("First", lReference);
        }
        public bool deleteFirst()
        {
            return false;
        }
        /// <summary>
        /// Mirrors getFirst for the Last key.
        /// </summary>
        public NAPDocumentOutlineItem getLast()
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(mNav);
            PDFNavigator lObj = new PDFNavigator();
            if (!lDict.getKey("Last", lObj))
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
                return new NAPDocumentOutlineItem(lLocalObj);
            }
            return new NAPDocumentOutlineItem(lObj);
        }
        public bool hasLast()
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(mNav);
            PDFNavigator lObj = new PDFNavigator();
            if (!lDict.getKey("Last", lObj))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Mirrors createFirst for the Last key.
        /// </summary>
        public NAPDocumentOutlineItem createLast()
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(mNav);
            PDFNavigator lObj = new PDFNavigator();
            mNav.mTable.createObject(lObj);
            string lReference = lObj.mObjectIdentifier.ToString() + " 0 R";
            lDict.createKey("Last", lReference);
            return new NAPDocumentOutlineItem(lObj);
        }
        public void setLast(NAPDocumentOutlineItem pObject)
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(mNav);
            string lReference = pObject.mNav.mObjectIdentifier.ToString() + " " + pObject.mNav.mGenerationNumber.ToString() + " R";
            lDict.setKey("Last", lReference, true);
        }
        public void createLast(NAPDocumentOutlineItem pObject)
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(mNav);
            string lReference = pObject.mNav.mObjectIdentifier.ToString() + " " + pObject.mNav.mGenerationNumber.ToString() + " R";
            lDict.createKey("Last", lReference);
        }
        public bool deleteLast()
        {
            return false;
        }
        /// <summary>
        /// Makes mNav a dictionary, then writes Count, First and Last. Both pFirst and pLast are
        /// dereferenced, so neither may be null.
        /// </summary>
        public void initialize(int pCount, NAPDocumentOutlineItem pFirst, NAPDocumentOutlineItem pLast)
        {
            mNav.initializeObject(PDFObjectType.ePDFDictionary);
            setCount(pCount);
            setFirst(pFirst);
            setLast(pLast);
        }
    }
}
