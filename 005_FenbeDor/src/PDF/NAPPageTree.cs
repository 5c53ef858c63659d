/*
 * Reads and writes the Type, Count, Parent, Kids and MediaBox entries of one page tree dictionary
 * reached through mNav. Each accessor builds a fresh PDFDictionary over mNav and looks up its key.
 * When the stored value is an indirect reference, the accessor resolves it once and advances past
 * the object header before reading. Type and Count come back as plain values, while Parent, Kids
 * and MediaBox come back wrapped in their own navigator-backed classes. Object entries are written
 * as "id gen R" reference strings taken from the target wrapper's navigator.
 */
using System;

namespace PDF
{
    class NAPPageTree
    {
        #region Constructors

        /// <summary>
        /// Navigator on this page tree's dictionary; every accessor wraps it in a PDFDictionary,
        /// and the create methods use its mTable to allocate new objects.
        /// </summary>
        public PDFNavigator mNav;

        /// <summary>
        /// Keeps a new navigator initialized from pNav rather than the pNav instance itself.
        /// </summary>
        public NAPPageTree(PDFNavigator pNav)
        {
            mNav = new PDFNavigator();
            mNav.initWithNavigator(pNav);
        }

        /// <summary>
        /// Within this class, only initialize turns this navigator into a dictionary object, so it
        /// must run before the setters are used.
        /// </summary>
        public NAPPageTree()
        {
            mNav = new PDFNavigator();
        }

        #endregion
        #region Members

        #endregion
        #region Type

        /// <summary>
        /// Returns Type as a string; a missing key throws ERR_PDF_REQUIRED_KEY_NOT_FOUND, so check
        /// hasType first when the entry may be absent.
        /// </summary>
        public String getType()
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(this.mNav);
            PDFNavigator valueObj = new PDFNavigator();

            if (!lDict.getKey("Type", valueObj))
            {
                throw new Exception("ERR_PDF_REQUIRED_KEY_NOT_FOUND");
            }

            if (valueObj.getType() == PDFObjectType.ePDFIndirectReference)
            {
                PDFIndirectReference refO = new PDFIndirectReference();
                refO.initialize(valueObj);
                // The resolved object is written back into valueObj, replacing the reference it
                // held.
                if (!refO.resolve(valueObj))
                {
                    throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                // Advance past the object header so the read below starts at the value.
                valueObj.advanceObjHeader();
            }
            return valueObj.asString();
        }

        /// <summary>
        /// Only tests that the key exists; a reference stored under it is not resolved, so a
        /// reference that cannot be resolved still counts as present.
        /// </summary>
        public bool hasType()
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(this.mNav);
            PDFNavigator valueObj = new PDFNavigator();

            if (!lDict.getKey("Type", valueObj))
            {
                return false;
            }
            return true;
        }

        public bool removeType()
        {
            return true;
        }

        public void setType(String pObject)
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(this.mNav);
            lDict.setKey("Type", pObject, true);
        }

        /// <summary>
        /// Fixed value with the leading slash included; it does not read or write the dictionary.
        /// </summary>
        public String getDefaultType()
        {
            return "/Pages";
        }



        #endregion
        #region Count

        /// <summary>
        /// Reads Count as Int32 through the same single-reference lookup as getType; a missing key
        /// throws ERR_PDF_OPTIONAL_KEY_NOT_FOUND.
        /// </summary>
        public Int32 getCount()
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(this.mNav);
            PDFNavigator valueObj = new PDFNavigator();

            if (!lDict.getKey("Count", valueObj))
            {
                throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
            }

            if (valueObj.getType() == PDFObjectType.ePDFIndirectReference)
            {
                PDFIndirectReference refO = new PDFIndirectReference();
                refO.initialize(valueObj);
                if (!refO.resolve(valueObj))
                {
                    throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                valueObj.advanceObjHeader();
            }
            return valueObj.asInt32();
        }

        public bool hasCount()
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(this.mNav);
            PDFNavigator valueObj = new PDFNavigator();

            if (!lDict.getKey("Count", valueObj))
            {
                return false;
            }
            return true;
        }

        public bool removeCount()
        {
            return true;
        }

        public void setCount(Int32 pObject)
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(this.mNav);
            lDict.setKey("Count", pObject, true);
        }



        #endregion
        #region Parent

        /// <summary>
        /// Returns the parent node as a NAPPageTree; a missing key throws ERR_PDF_KEY_NOT_FOUND.
        /// </summary>
        public NAPPageTree getParent()
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(this.mNav);
            PDFNavigator valueObj = new PDFNavigator();

            if (!lDict.getKey("Parent", valueObj))
            {
                throw new Exception("ERR_PDF_KEY_NOT_FOUND");
            }

            if (valueObj.getType() == PDFObjectType.ePDFIndirectReference)
            {
                PDFIndirectReference refO = new PDFIndirectReference();
                refO.initialize(valueObj);

                // Resolution goes into a separate navigator, so valueObj keeps the reference
                // itself.
                PDFNavigator objR = new PDFNavigator();
                if (!refO.resolve(objR))
                {
                    throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                objR.advanceObjHeader();
                return new NAPPageTree(objR);
            }
            else
            {
                // With no reference, the navigator positioned on the value in this dictionary is
                // wrapped as it is.
                return new NAPPageTree(valueObj);
            }
        }

        public bool hasParent()
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(this.mNav);
            PDFNavigator valueObj = new PDFNavigator();

            if (!lDict.getKey("Parent", valueObj))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Allocates a new object in mNav's table, links Parent to it and returns a wrapper over
        /// the new object; for example, new object 12 gives the entry "12 0 R".
        /// </summary>
        public NAPPageTree createParent()
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(this.mNav);
            PDFNavigator valueObj = new PDFNavigator();
            mNav.mTable.createObject(valueObj);
            // The generation number written here is always 0, unlike setParent, which uses the
            // target's own generation number.
            String temp = valueObj.mObjectIdentifier.ToString() + " 0 R";
            lDict.createKey("Parent", temp);
            return new NAPPageTree(valueObj);
        }

        public void setParent(NAPPageTree pObject)
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(this.mNav);
            // For example, object 12 with generation 1 gives "12 1 R"; pObject must not be null,
            // since its navigator is read.
            String temp = pObject.mNav.mObjectIdentifier.ToString() + " " + pObject.mNav.mGenerationNumber.ToString() + " R";
            lDict.setKey("Parent", temp, true);
        }

        /// <summary>
        /// Builds the same reference string as setParent but writes it with createKey instead of
        /// setKey.
        /// </summary>
        public void createParent(NAPPageTree pObject)
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(this.mNav);
            String temp = pObject.mNav.mObjectIdentifier.ToString() + " " + pObject.mNav.mGenerationNumber.ToString() + " R";
            lDict.createKey("Parent", temp);
        }

        public Boolean deleteParent()
        {
            return false;
        }



        #endregion
        #region Kids

        /// <summary>
        /// Follows the same lookup and resolution as getParent, but wraps the result as
        /// NAPPageTreeKids.
        /// </summary>
        public NAPPageTreeKids getKids()
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(this.mNav);
            PDFNavigator valueObj = new PDFNavigator();

            if (!lDict.getKey("Kids", valueObj))
            {
                throw new Exception("ERR_PDF_KEY_NOT_FOUND");
            }

            if (valueObj.getType() == PDFObjectType.ePDFIndirectReference)
            {
                PDFIndirectReference refO = new PDFIndirectReference();
                refO.initialize(valueObj);

                PDFNavigator objR = new PDFNavigator();
                if (!refO.resolve(objR))
                {
                    throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                objR.advanceObjHeader();
                return new NAPPageTreeKids(objR);
            }
            else
            {
                return new NAPPageTreeKids(valueObj);
            }
        }

        public bool hasKids()
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(this.mNav);
            PDFNavigator valueObj = new PDFNavigator();

            if (!lDict.getKey("Kids", valueObj))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Links Kids to a newly allocated object as "id 0 R", so the returned wrapper sits over
        /// that separate object, not over a value inside this dictionary.
        /// </summary>
        public NAPPageTreeKids createKids()
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(this.mNav);
            PDFNavigator valueObj = new PDFNavigator();
            mNav.mTable.createObject(valueObj);
            String temp = valueObj.mObjectIdentifier.ToString() + " 0 R";
            lDict.createKey("Kids", temp);
            return new NAPPageTreeKids(valueObj);
        }

        public void setKids(NAPPageTreeKids pObject)
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(this.mNav);
            // Refers to pObject's object by identifier and generation, so pObject must not be
            // null.
            String temp = pObject.mNav.mObjectIdentifier.ToString() + " " + pObject.mNav.mGenerationNumber.ToString() + " R";
            lDict.setKey("Kids", temp, true);
        }

        public void createKids(NAPPageTreeKids pObject)
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(this.mNav);
            String temp = pObject.mNav.mObjectIdentifier.ToString() + " " + pObject.mNav.mGenerationNumber.ToString() + " R";
            lDict.createKey("Kids", temp);
        }

        public Boolean deleteKids()
        {
            return false;
        }



        #endregion
        #region MediaBox

        /// <summary>
        /// Returns MediaBox as a NAPRectangle through the same lookup and resolution as getParent;
        /// a missing key throws ERR_PDF_KEY_NOT_FOUND.
        /// </summary>
        public NAPRectangle getMediaBox()
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(this.mNav);
            PDFNavigator valueObj = new PDFNavigator();

            if (!lDict.getKey("MediaBox", valueObj))
            {
                throw new Exception("ERR_PDF_KEY_NOT_FOUND");
            }

            if (valueObj.getType() == PDFObjectType.ePDFIndirectReference)
            {
                PDFIndirectReference refO = new PDFIndirectReference();
                refO.initialize(valueObj);

                PDFNavigator objR = new PDFNavigator();
                if (!refO.resolve(objR))
                {
                    throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                objR.advanceObjHeader();
                return new NAPRectangle(objR);
            }
            else
            {
                return new NAPRectangle(valueObj);
            }
        }

        /// <summary>
        /// Presence check only, with no resolution of a stored reference.
        /// </summary>
        public bool hasMediaBox()
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(this.mNav);
            PDFNavigator valueObj = new PDFNavigator();

            if (!lDict.getKey("MediaBox", valueObj))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Allocates a new rectangle object and links MediaBox to it with generation 0.
        /// </summary>
        public NAPRectangle createMediaBox()
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(this.mNav);
            PDFNavigator valueObj = new PDFNavigator();
            mNav.mTable.createObject(valueObj);
            String temp = valueObj.mObjectIdentifier.ToString() + " 0 R";
            lDict.createKey("MediaBox", temp);
            return new NAPRectangle(valueObj);
        }

        public void setMediaBox(NAPRectangle pObject)
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(this.mNav);
            // Same reference string form as setParent, taken from the rectangle's navigator.
            String temp = pObject.mNav.mObjectIdentifier.ToString() + " " + pObject.mNav.mGenerationNumber.ToString() + " R";
            lDict.setKey("MediaBox", temp, true);
        }

        public void createMediaBox(NAPRectangle pObject)
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(this.mNav);
            String temp = pObject.mNav.mObjectIdentifier.ToString() + " " + pObject.mNav.mGenerationNumber.ToString() + " R";
            lDict.createKey("MediaBox", temp);
        }

        public Boolean deleteMediaBox()
        {
            return false;
        }



        #endregion

        /// <summary>
        /// Builds a complete page tree node in one call; keys are added in the order Type, Count,
        /// Parent, Kids.
        /// </summary>
        public void initialize(String pType, Int32 pCount, NAPPageTree pParent, NAPPageTreeKids pKids)
        {
            // This must come first so the setters below have a dictionary to write into.
            mNav.initializeObject(PDFObjectType.ePDFDictionary);
            setType(pType);
            setCount(pCount);
            // setParent and setKids read the navigators of pParent and pKids, so null for either
            // throws NullReferenceException.
            setParent(pParent);
            setKids(pKids);
        }
    }
}
