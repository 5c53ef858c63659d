using System;

namespace PDF
{
    /// <summary>
    /// Wrapper over a descendant font dictionary reached through mNav. Every accessor builds a
    /// fresh PDFDictionary over mNav, so nothing is cached and each call reads the dictionary as
    /// it is now. Plain keys have get, has and set methods. Keys holding their own objects also
    /// have create and delete methods.
    /// </summary>
    class NAPDescendantFontDictionary
    {
        /// <summary>
        /// the navigator used by this interface
        /// </summary>
        public PDFNavigator mNav;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="pNav">Navigator</param>
        public NAPDescendantFontDictionary(PDFNavigator pNav)
        {
            // mNav is a separate navigator that starts from pNav's position. This object never
            // holds the caller's navigator object itself.
            mNav = new PDFNavigator();
            mNav.initWithNavigator(pNav);
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public NAPDescendantFontDictionary()
        {
            // Nothing is positioned yet. initialize(...) makes mNav an empty dictionary before any
            // key is set.
            mNav = new PDFNavigator();
        }

        /// <summary>
        /// Retrieves the Type key - required - the parent shouldn't allow this to
        /// be deleted since it is required.
        /// </summary>
        public String getType()
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(mNav);
            PDFNavigator lNav = new PDFNavigator();
            // getKey leaves the value's position in lNav. A missing Type throws
            // ERR_PDF_REQUIRED_KEY_NOT_FOUND, while the other plain keys throw
            // ERR_PDF_OPTIONAL_KEY_NOT_FOUND. Callers who cannot rule out absence should test
            // hasType first.
            if (lDict.getKey("Type", lNav) == false)
            {
                // should throw an exception...
                throw new Exception("ERR_PDF_REQUIRED_KEY_NOT_FOUND");
            }
            else if (lNav.getType() == PDFObjectType.ePDFIndirectReference)
            {
                // An indirect value is resolved into the same lNav, so the reference position is
                // lost and lNav ends up on the referenced object.
                PDFIndirectReference lRef = new PDFIndirectReference();
                lRef.initialize(lNav);
                if (lRef.resolve(lNav) == false)
                {
                    throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                // Steps past the resolved object's header so that asString reads the value, not
                // the header.
                lNav.advanceObjHeader();
            }
            return lNav.asString();
        }

        /// <summary>
        /// Indicates if this interface has an Type key
        /// </summary>
        public bool hasType()
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(mNav);
            PDFNavigator lNav = new PDFNavigator();
            // Only presence is tested. The value is not resolved, so a reference to an object that
            // cannot be found still counts as present.
            if (lDict.getKey("Type", lNav) == false)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Deletes the Type key - required - the parent shouldn't allow this to
        /// be deleted since it is required.
        /// </summary>
        public bool removeType()
        {
            return true;
        }

        /// <summary>
        /// set method
        /// </summary>
        /// <param name="pObject">String key value</param>
        public void setType(String pObject)
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(mNav);
            // pObject goes to setKey unchanged. getDefaultType shows the expected form, with its
            // leading slash.
            lDict.setKey("Type", pObject, true);
        }

        /// <summary>
        /// Retrieves the default value for this interface
        /// </summary>
        public string getDefaultType()
        {
            // The slash is part of the returned value.
            return "/Font";
        }


        /// <summary>
        /// Retrieves the Subtype key - required - the parent shouldn't allow this to
        /// be deleted since it is required.
        /// </summary>
        public String getSubtype()
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(mNav);
            PDFNavigator lNav = new PDFNavigator();
            // Same lookup as getType, except that a missing key reports
            // ERR_PDF_OPTIONAL_KEY_NOT_FOUND.
            if (lDict.getKey("Subtype", lNav) == false)
            {
                // should throw an exception...
                throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
            }
            else if (lNav.getType() == PDFObjectType.ePDFIndirectReference)
            {
                PDFIndirectReference lRef = new PDFIndirectReference();
                lRef.initialize(lNav);
                if (lRef.resolve(lNav) == false)
                {
                    throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                lNav.advanceObjHeader();
            }
            return lNav.asString();
        }

        /// <summary>
        /// Indicates if this interface has an Subtype key
        /// </summary>
        public bool hasSubtype()
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(mNav);
            PDFNavigator lNav = new PDFNavigator();
            if (lDict.getKey("Subtype", lNav) == false)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Deletes the Subtype key - required - the parent shouldn't allow this to
        /// be deleted since it is required.
        /// </summary>
        public bool removeSubtype()
        {
            return true;
        }

        /// <summary>
        /// set method
        /// </summary>
        /// <param name="pObject">String key value</param>
        public void setSubtype(String pObject)
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(mNav);
            lDict.setKey("Subtype", pObject, true);
        }


        /// <summary>
        /// Retrieves the BaseFont key - required - the parent shouldn't allow this to
        /// be deleted since it is required.
        /// </summary>
        public String getBaseFont()
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(mNav);
            PDFNavigator lNav = new PDFNavigator();
            // Same lookup and error as getSubtype.
            if (lDict.getKey("BaseFont", lNav) == false)
            {
                // should throw an exception...
                throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
            }
            else if (lNav.getType() == PDFObjectType.ePDFIndirectReference)
            {
                PDFIndirectReference lRef = new PDFIndirectReference();
                lRef.initialize(lNav);
                if (lRef.resolve(lNav) == false)
                {
                    throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                lNav.advanceObjHeader();
            }
            return lNav.asString();
        }

        /// <summary>
        /// Indicates if this interface has an BaseFont key
        /// </summary>
        public bool hasBaseFont()
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(mNav);
            PDFNavigator lNav = new PDFNavigator();
            if (lDict.getKey("BaseFont", lNav) == false)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Deletes the BaseFont key - required - the parent shouldn't allow this to
        /// be deleted since it is required.
        /// </summary>
        public bool removeBaseFont()
        {
            return true;
        }

        /// <summary>
        /// set method
        /// </summary>
        /// <param name="pObject">String key value</param>
        public void setBaseFont(String pObject)
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(mNav);
            lDict.setKey("BaseFont", pObject, true);
        }


        /// <summary>
        /// Retrieves the DW key - required - the parent shouldn't allow this to
        /// be deleted since it is required.
        /// </summary>
        public int getDW()
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(mNav);
            PDFNavigator lNav = new PDFNavigator();
            // Same lookup as getSubtype, but the value is read with asInt32.
            if (lDict.getKey("DW", lNav) == false)
            {
                // should throw an exception...
                throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
            }
            else if (lNav.getType() == PDFObjectType.ePDFIndirectReference)
            {
                PDFIndirectReference lRef = new PDFIndirectReference();
                lRef.initialize(lNav);
                if (lRef.resolve(lNav) == false)
                {
                    throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                lNav.advanceObjHeader();
            }
            return lNav.asInt32();
        }

        /// <summary>
        /// Indicates if this interface has an DW key
        /// </summary>
        public bool hasDW()
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(mNav);
            PDFNavigator lNav = new PDFNavigator();
            if (lDict.getKey("DW", lNav) == false)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Deletes the DW key - required - the parent shouldn't allow this to
        /// be deleted since it is required.
        /// </summary>
        public bool removeDW()
        {
            return true;
        }

        /// <summary>
        /// set method
        /// </summary>
        /// <param name="pObject">int key value</param>
        public void setDW(int pObject)
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(mNav);
            // The int is passed to setKey directly, not formatted as a string first.
            lDict.setKey("DW", pObject, true);
        }


        /// <summary>
        /// Retrieves the FontDescriptor key - required - the parent shouldn't allow this to
        /// be deleted since it is required.
        /// </summary>
        public NAPFontDescriptor getFontDescriptor()
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(mNav);
            PDFNavigator lNav = new PDFNavigator();
            // Object-valued keys report ERR_PDF_KEY_NOT_FOUND when absent.
            if (lDict.getKey("FontDescriptor", lNav) == false)
            {
                // should throw an exception...
                throw new Exception("ERR_PDF_KEY_NOT_FOUND");
            }
            else if (lNav.getType() == PDFObjectType.ePDFIndirectReference)
            {
                PDFIndirectReference lRef = new PDFIndirectReference();
                lRef.initialize(lNav);
                // The reference is resolved into a separate navigator, so lNav stays on the
                // reference inside this dictionary. The returned wrapper sits on the resolved
                // object.
                PDFNavigator lObjNav = new PDFNavigator();
                if (lRef.resolve(lObjNav) == false)
                {
                    throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                // Without this step the wrapper would start at the object's header rather than at
                // the font descriptor dictionary.
                lObjNav.advanceObjHeader();
                return new NAPFontDescriptor(lObjNav);
            }
            // should not be here if document is structured correctly
            return new NAPFontDescriptor(lNav);
        }


        /// <summary>
        /// Indicates if this interface has an FontDescriptor key
        /// </summary>
        public bool hasFontDescriptor()
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(mNav);
            PDFNavigator lNav = new PDFNavigator();
            if (lDict.getKey("FontDescriptor", lNav) == false)
            {
                return false;
            }
            return true;
        }


        /// <summary>
        /// creates the FontDescriptor key - required - the parent shouldn't allow this to
        /// be deleted since it is required.
        /// </summary>
        public NAPFontDescriptor createFontDescriptor()
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(mNav);
            PDFNavigator lNav = new PDFNavigator();
            // Allocates a new object in the document table that mNav belongs to. lNav is left on
            // it for the caller to fill in.
            mNav.mTable.createObject(lNav);
            // New objects are referenced with generation 0. For example, object 12 becomes "12 0
            // R".
            String lString = lNav.mObjectIdentifier.ToString() + " 0 R";
            lDict.createKey("FontDescriptor", lString);
            // The returned descriptor is still empty. Only the reference has been written into
            // this dictionary.
            return new NAPFontDescriptor(lNav);
        }


        /// <summary>
        /// Creates the FontDescriptor key and assigns the value
        /// </summary>
        /// <param name="pObject">NAPFontDescriptor key value</param>
        public void setFontDescriptor(NAPFontDescriptor pObject)
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(mNav);
            // Uses the object's own generation number. For example, object 7 generation 2 gives "7
            // 2 R". pObject must already be an indirect object, and a null pObject throws
            // NullReferenceException.
            String lString = pObject.mNav.mObjectIdentifier.ToString() + " " + pObject.mNav.mGenerationNumber.ToString() + " R";
            lDict.setKey("FontDescriptor", lString, true);
        }


        /// <summary>
        /// creates the FontDescriptor key and sets the value
        /// </summary>
        /// <param name="pObject">NAPFontDescriptor key value</param>
        public void createFontDescriptor(NAPFontDescriptor pObject)
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(mNav);
            // Builds the same reference as setFontDescriptor, but writes it through createKey
            // instead of setKey.
            String lString = pObject.mNav.mObjectIdentifier.ToString() + " " + pObject.mNav.mGenerationNumber.ToString() + " R";
            lDict.createKey("FontDescriptor", lString);
        }


        /// <summary>
        /// Deletes the FontDescriptor key - required - the parent shouldn't allow this to
        /// be deleted since it is required.
        /// </summary>
        public bool deleteFontDescriptor()
        {
            // Always returns false and leaves the dictionary unchanged.
            return false;
        }


        /// <summary>
        /// Retrieves the CIDSystemInfo key - required - the parent shouldn't allow this to
        /// be deleted since it is required.
        /// </summary>
        public NAPCIDSystemInfo getCIDSystemInfo()
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(mNav);
            PDFNavigator lNav = new PDFNavigator();
            // Lookup and resolution follow getFontDescriptor exactly.
            if (lDict.getKey("CIDSystemInfo", lNav) == false)
            {
                // should throw an exception...
                throw new Exception("ERR_PDF_KEY_NOT_FOUND");
            }
            else if (lNav.getType() == PDFObjectType.ePDFIndirectReference)
            {
                PDFIndirectReference lRef = new PDFIndirectReference();
                lRef.initialize(lNav);
                // The separate navigator keeps lNav on the reference while the wrapper moves to
                // the referenced object.
                PDFNavigator lObjNav = new PDFNavigator();
                if (lRef.resolve(lObjNav) == false)
                {
                    throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                lObjNav.advanceObjHeader();
                return new NAPCIDSystemInfo(lObjNav);
            }
            // should not be here if document is structured correctly
            return new NAPCIDSystemInfo(lNav);
        }


        /// <summary>
        /// Indicates if this interface has an CIDSystemInfo key
        /// </summary>
        public bool hasCIDSystemInfo()
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(mNav);
            PDFNavigator lNav = new PDFNavigator();
            if (lDict.getKey("CIDSystemInfo", lNav) == false)
            {
                return false;
            }
            return true;
        }


        /// <summary>
        /// creates the CIDSystemInfo key - required - the parent shouldn't allow this to
        /// be deleted since it is required.
        /// </summary>
        public NAPCIDSystemInfo createCIDSystemInfo()
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(mNav);
            PDFNavigator lNav = new PDFNavigator();
            // A new table object is referenced with generation 0, as in createFontDescriptor.
            mNav.mTable.createObject(lNav);
            String lString = lNav.mObjectIdentifier.ToString() + " 0 R";
            lDict.createKey("CIDSystemInfo", lString);
            return new NAPCIDSystemInfo(lNav);
        }


        /// <summary>
        /// Creates the CIDSystemInfo key and assigns the value
        /// </summary>
        /// <param name="pObject">NAPCIDSystemInfo key value</param>
        public void setCIDSystemInfo(NAPCIDSystemInfo pObject)
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(mNav);
            // Uses the object's own generation number. A null pObject throws
            // NullReferenceException.
            String lString = pObject.mNav.mObjectIdentifier.ToString() + " " + pObject.mNav.mGenerationNumber.ToString() + " R";
            lDict.setKey("CIDSystemInfo", lString, true);
        }


        /// <summary>
        /// creates the CIDSystemInfo key and sets the value
        /// </summary>
        /// <param name="pObject">NAPCIDSystemInfo key value</param>
        public void createCIDSystemInfo(NAPCIDSystemInfo pObject)
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(mNav);
            String lString = pObject.mNav.mObjectIdentifier.ToString() + " " + pObject.mNav.mGenerationNumber.ToString() + " R";
            lDict.createKey("CIDSystemInfo", lString);
        }


        /// <summary>
        /// Deletes the CIDSystemInfo key - required - the parent shouldn't allow this to
        /// be deleted since it is required.
        /// </summary>
        public bool deleteCIDSystemInfo()
        {
            // Always returns false and the key stays.
            return false;
        }


        /// <summary>
        /// Retrieves the W key - required - the parent shouldn't allow this to
        /// be deleted since it is required.
        /// </summary>
        public NAPDescendantFontDictionaryW getW()
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(mNav);
            PDFNavigator lNav = new PDFNavigator();
            // Lookup and resolution follow getFontDescriptor exactly.
            if (lDict.getKey("W", lNav) == false)
            {
                // should throw an exception...
                throw new Exception("ERR_PDF_KEY_NOT_FOUND");
            }
            else if (lNav.getType() == PDFObjectType.ePDFIndirectReference)
            {
                PDFIndirectReference lRef = new PDFIndirectReference();
                lRef.initialize(lNav);
                PDFNavigator lObjNav = new PDFNavigator();
                if (lRef.resolve(lObjNav) == false)
                {
                    throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                lObjNav.advanceObjHeader();
                return new NAPDescendantFontDictionaryW(lObjNav);
            }
            // should not be here if document is structured correctly
            return new NAPDescendantFontDictionaryW(lNav);
        }


        /// <summary>
        /// Indicates if this interface has an W key
        /// </summary>
        public bool hasW()
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(mNav);
            PDFNavigator lNav = new PDFNavigator();
            if (lDict.getKey("W", lNav) == false)
            {
                return false;
            }
            return true;
        }


        /// <summary>
        /// creates the W key - required - the parent shouldn't allow this to
        /// be deleted since it is required.
        /// </summary>
        public NAPDescendantFontDictionaryW createW()
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(mNav);
            PDFNavigator lNav = new PDFNavigator();
            // Allocates a new table object and references it with generation 0.
            mNav.mTable.createObject(lNav);
            String lString = lNav.mObjectIdentifier.ToString() + " 0 R";
            lDict.createKey("W", lString);
            return new NAPDescendantFontDictionaryW(lNav);
        }


        /// <summary>
        /// Creates the W key and assigns the value
        /// </summary>
        /// <param name="pObject">NAPDescendantFontDictionaryW key value</param>
        public void setW(NAPDescendantFontDictionaryW pObject)
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(mNav);
            // The reference carries pObject's own object and generation numbers.
            String lString = pObject.mNav.mObjectIdentifier.ToString() + " " + pObject.mNav.mGenerationNumber.ToString() + " R";
            lDict.setKey("W", lString, true);
        }


        /// <summary>
        /// creates the W key and sets the value
        /// </summary>
        /// <param name="pObject">NAPDescendantFontDictionaryW key value</param>
        public void createW(NAPDescendantFontDictionaryW pObject)
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(mNav);
            String lString = pObject.mNav.mObjectIdentifier.ToString() + " " + pObject.mNav.mGenerationNumber.ToString() + " R";
            lDict.createKey("W", lString);
        }


        /// <summary>
        /// Deletes the W key - required - the parent shouldn't allow this to
        /// be deleted since it is required.
        /// </summary>
        public bool deleteW()
        {
            // Always returns false and the key stays.
            return false;
        }


        /// <summary>
        /// Retrieves the DW2 key - required - the parent shouldn't allow this to
        /// be deleted since it is required.
        /// </summary>
        public NAPDescendantFontDictionaryDW2 getDW2()
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(mNav);
            PDFNavigator lNav = new PDFNavigator();
            // Lookup and resolution follow getFontDescriptor exactly.
            if (lDict.getKey("DW2", lNav) == false)
            {
                // should throw an exception...
                throw new Exception("ERR_PDF_KEY_NOT_FOUND");
            }
            else if (lNav.getType() == PDFObjectType.ePDFIndirectReference)
            {
                PDFIndirectReference lRef = new PDFIndirectReference();
                lRef.initialize(lNav);
                PDFNavigator lObjNav = new PDFNavigator();
                if (lRef.resolve(lObjNav) == false)
                {
                    throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                lObjNav.advanceObjHeader();
                return new NAPDescendantFontDictionaryDW2(lObjNav);
            }
            // should not be here if document is structured correctly
            return new NAPDescendantFontDictionaryDW2(lNav);
        }


        /// <summary>
        /// Indicates if this interface has an DW2 key
        /// </summary>
        public bool hasDW2()
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(mNav);
            PDFNavigator lNav = new PDFNavigator();
            if (lDict.getKey("DW2", lNav) == false)
            {
                return false;
            }
            return true;
        }


        /// <summary>
        /// creates the DW2 key - required - the parent shouldn't allow this to
        /// be deleted since it is required.
        /// </summary>
        public NAPDescendantFontDictionaryDW2 createDW2()
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(mNav);
            PDFNavigator lNav = new PDFNavigator();
            // Allocates a new table object and references it with generation 0.
            mNav.mTable.createObject(lNav);
            String lString = lNav.mObjectIdentifier.ToString() + " 0 R";
            lDict.createKey("DW2", lString);
            return new NAPDescendantFontDictionaryDW2(lNav);
        }


        /// <summary>
        /// Creates the DW2 key and assigns the value
        /// </summary>
        /// <param name="pObject">NAPDescendantFontDictionaryDW2 key value</param>
        public void setDW2(NAPDescendantFontDictionaryDW2 pObject)
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(mNav);
            // The reference carries pObject's own object and generation numbers.
            String lString = pObject.mNav.mObjectIdentifier.ToString() + " " + pObject.mNav.mGenerationNumber.ToString() + " R";
            lDict.setKey("DW2", lString, true);
        }


        /// <summary>
        /// creates the DW2 key and sets the value
        /// </summary>
        /// <param name="pObject">NAPDescendantFontDictionaryDW2 key value</param>
        public void createDW2(NAPDescendantFontDictionaryDW2 pObject)
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(mNav);
            String lString = pObject.mNav.mObjectIdentifier.ToString() + " " + pObject.mNav.mGenerationNumber.ToString() + " R";
            lDict.createKey("DW2", lString);
        }


        /// <summary>
        /// Deletes the DW2 key - required - the parent shouldn't allow this to
        /// be deleted since it is required.
        /// </summary>
        public bool deleteDW2()
        {
            // Always returns false and the key stays.
            return false;
        }


        /// <summary>
        /// Retrieves the W2 key - required - the parent shouldn't allow this to
        /// be deleted since it is required.
        /// </summary>
        public NAPDescendantFontDictionaryW2 getW2()
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(mNav);
            PDFNavigator lNav = new PDFNavigator();
            // Lookup and resolution follow getFontDescriptor exactly.
            if (lDict.getKey("W2", lNav) == false)
            {
                // should throw an exception...
                throw new Exception("ERR_PDF_KEY_NOT_FOUND");
            }
            else if (lNav.getType() == PDFObjectType.ePDFIndirectReference)
            {
                PDFIndirectReference lRef = new PDFIndirectReference();
                lRef.initialize(lNav);
                PDFNavigator lObjNav = new PDFNavigator();
                if (lRef.resolve(lObjNav) == false)
                {
                    throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                lObjNav.advanceObjHeader();
                return new NAPDescendantFontDictionaryW2(lObjNav);
            }
            // should not be here if document is structured correctly
            return new NAPDescendantFontDictionaryW2(lNav);
        }


        /// <summary>
        /// Indicates if this interface has an W2 key
        /// </summary>
        public bool hasW2()
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(mNav);
            PDFNavigator lNav = new PDFNavigator();
            if (lDict.getKey("W2", lNav) == false)
            {
                return false;
            }
            return true;
        }


        /// <summary>
        /// creates the W2 key - required - the parent shouldn't allow this to
        /// be deleted since it is required.
        /// </summary>
        public NAPDescendantFontDictionaryW2 createW2()
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(mNav);
            PDFNavigator lNav = new PDFNavigator();
            // Allocates a new table object and references it with generation 0.
            mNav.mTable.createObject(lNav);
            String lString = lNav.mObjectIdentifier.ToString() + " 0 R";
            lDict.createKey("W2", lString);
            return new NAPDescendantFontDictionaryW2(lNav);
        }


        /// <summary>
        /// Creates the W2 key and assigns the value
        /// </summary>
        /// <param name="pObject">NAPDescendantFontDictionaryW2 key value</param>
        public void setW2(NAPDescendantFontDictionaryW2 pObject)
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(mNav);
            // The reference carries pObject's own object and generation numbers.
            String lString = pObject.mNav.mObjectIdentifier.ToString() + " " + pObject.mNav.mGenerationNumber.ToString() + " R";
            lDict.setKey("W2", lString, true);
        }


        /// <summary>
        /// creates the W2 key and sets the value
        /// </summary>
        /// <param name="pObject">NAPDescendantFontDictionaryW2 key value</param>
        public void createW2(NAPDescendantFontDictionaryW2 pObject)
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(mNav);
            String lString = pObject.mNav.mObjectIdentifier.ToString() + " " + pObject.mNav.mGenerationNumber.ToString() + " R";
            lDict.createKey("W2", lString);
        }


        /// <summary>
        /// Deletes the W2 key - required - the parent shouldn't allow this to
        /// be deleted since it is required.
        /// </summary>
        public bool deleteW2()
        {
            // Always returns false and the key stays.
            return false;
        }


        /// <summary>
        /// Retrieves the CIDToGIDMap key - required - the parent shouldn't allow this to
        /// be deleted since it is required.
        /// </summary>
        public NAPDescendantFontDictionaryCIDToGIDMap getCIDToGIDMap()
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(mNav);
            PDFNavigator lNav = new PDFNavigator();
            // Lookup and resolution follow getFontDescriptor exactly.
            if (lDict.getKey("CIDToGIDMap", lNav) == false)
            {
                // should throw an exception...
                throw new Exception("ERR_PDF_KEY_NOT_FOUND");
            }
            else if (lNav.getType() == PDFObjectType.ePDFIndirectReference)
            {
                PDFIndirectReference lRef = new PDFIndirectReference();
                lRef.initialize(lNav);
                PDFNavigator lObjNav = new PDFNavigator();
                if (lRef.resolve(lObjNav) == false)
                {
                    throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                lObjNav.advanceObjHeader();
                return new NAPDescendantFontDictionaryCIDToGIDMap(lObjNav);
            }
            // should not be here if document is structured correctly
            return new NAPDescendantFontDictionaryCIDToGIDMap(lNav);
        }


        /// <summary>
        /// Indicates if this interface has an CIDToGIDMap key
        /// </summary>
        public bool hasCIDToGIDMap()
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(mNav);
            PDFNavigator lNav = new PDFNavigator();
            if (lDict.getKey("CIDToGIDMap", lNav) == false)
            {
                return false;
            }
            return true;
        }


        /// <summary>
        /// creates the CIDToGIDMap key - required - the parent shouldn't allow this to
        /// be deleted since it is required.
        /// </summary>
        public NAPDescendantFontDictionaryCIDToGIDMap createCIDToGIDMap()
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(mNav);
            PDFNavigator lNav = new PDFNavigator();
            // Allocates a new table object and references it with generation 0.
            mNav.mTable.createObject(lNav);
            String lString = lNav.mObjectIdentifier.ToString() + " 0 R";
            lDict.createKey("CIDToGIDMap", lString);
            return new NAPDescendantFontDictionaryCIDToGIDMap(lNav);
        }


        /// <summary>
        /// Creates the CIDToGIDMap key and assigns the value
        /// </summary>
        /// <param name="pObject">NAPDescendantFontDictionaryCIDToGIDMap key value</param>
        public void setCIDToGIDMap(NAPDescendantFontDictionaryCIDToGIDMap pObject)
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(mNav);
            // The reference carries pObject's own object and generation numbers.
            String lString = pObject.mNav.mObjectIdentifier.ToString() + " " + pObject.mNav.mGenerationNumber.ToString() + " R";
            lDict.setKey("CIDToGIDMap", lString, true);
        }


        /// <summary>
        /// creates the CIDToGIDMap key and sets the value
        /// </summary>
        /// <param name="pObject">NAPDescendantFontDictionaryCIDToGIDMap key value</param>
        public void createCIDToGIDMap(NAPDescendantFontDictionaryCIDToGIDMap pObject)
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(mNav);
            String lString = pObject.mNav.mObjectIdentifier.ToString() + " " + pObject.mNav.mGenerationNumber.ToString() + " R";
            lDict.createKey("CIDToGIDMap", lString);
        }


        /// <summary>
        /// Deletes the CIDToGIDMap key - required - the parent shouldn't allow this to
        /// be deleted since it is required.
        /// </summary>
        public bool deleteCIDToGIDMap()
        {
            // Always returns false and the key stays.
            return false;
        }


        /// <summary>
        /// initializes the NAPDescendantFontDictionary object
        /// </summary>
        /// <param name="pType">The type of the NAPDescendantFontDictionary</param>
        /// <param name="pSubtype">The subtype of the NAPDescendantFontDictionary</param>
        /// <param name="pBaseFont">The base font</param>
        public void initialize(String pType,
                                         String pSubtype,
                                         String pBaseFont)
        {
            // This must run first. The setters below each open a new PDFDictionary over mNav, so
            // mNav has to be a dictionary before they write.
            mNav.initializeObject(PDFObjectType.ePDFDictionary);
            setType(pType);
            setSubtype(pSubtype);
            setBaseFont(pBaseFont);
        }
    }
}
