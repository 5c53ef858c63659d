/*
 * Gives typed access to the keys of a form XObject dictionary and to its stream, all through mNav:
 * each method wraps mNav in a new PDFDictionary and reads or writes one key. Getters for scalar
 * keys resolve an indirect value in place and fall back to a default for Type and FormType.
 * Getters for sub-objects resolve into a separate navigator and return an accessor such as
 * NAPRectangle or NAPMatrix. create methods allocate a new object in mNav's table and store a
 * reference to it, set methods store a reference to an existing object, and initialize sets up a
 * new form with its Length, stream data and Subtype in one call.
 */
using System;

namespace PDF
{
    //----------------------------------------------------------------------------
    // NAPXObjectForm
    //----------------------------------------------------------------------------
    /// <summary>
    /// Accessor for the dictionary of a form XObject.
    /// </summary>
    internal class NAPXObjectForm
    {
        /// <summary>
        /// Navigator referencing the form dictionary
        /// </summary>
        public PDFNavigator mNav;

        /// <summary>
        /// Keeps a navigator of its own that initWithNavigator sets up from pNav, so the accessor
        /// and the caller each hold a separate PDFNavigator instance.
        /// </summary>
        public NAPXObjectForm(PDFNavigator pNav)
        {
            mNav = new PDFNavigator();
            mNav.initWithNavigator(pNav);
        }

        /// <summary>
        /// Leaves mNav blank; initialize(pLength, pBuffer, pSubtype) gives it a dictionary to work
        /// on.
        /// </summary>
        public NAPXObjectForm()
        {
            mNav = new PDFNavigator();
        }

        #region Length

        /// <summary>
        /// Returns Length as an int read by asInt32, whether the value is stored directly or behind
        /// an indirect reference.
        /// </summary>
        public int getLength()
        {
            PDFDictionary Dict = new PDFDictionary();
            Dict.initialize(mNav);
            PDFNavigator ValueNav = new PDFNavigator();
            if (!Dict.getKey("Length", ValueNav))
            {
                // An absent Length throws ERR_PDF_OPTIONAL_KEY_NOT_FOUND and there is no default
                // to fall back to, so check hasLength first when the key may be missing.
                throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
            }

            // The value may be stored as an indirect reference
            if (ValueNav.getType() == PDFObjectType.ePDFIndirectReference)
            {
                PDFIndirectReference IndirectRef = new PDFIndirectReference();
                IndirectRef.initialize(ValueNav);
                // ValueNav is also passed as the resolve target, so the asInt32 below reads from
                // the same navigator whichever branch was taken; a false result throws.
                if (!IndirectRef.resolve(ValueNav))
                {
                    throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                // Skips the header of the resolved object before the value is read.
                ValueNav.advanceObjHeader();
            }
            return ValueNav.asInt32();
        }

        /// <summary>
        /// True when the key exists at all; the value is neither resolved nor type-checked, so
        /// getLength can still throw afterwards.
        /// </summary>
        public bool hasLength()
        {
            PDFDictionary Dict = new PDFDictionary();
            Dict.initialize(mNav);
            PDFNavigator ValueNav = new PDFNavigator();
            return Dict.getKey("Length", ValueNav);
        }

        public bool removeLength()
        {
            return true;
        }

        /// <summary>
        /// Passes true as the third argument, the same flag every set method in this accessor uses
        /// when writing a key.
        /// </summary>
        public void setLength(int pObject)
        {
            PDFDictionary Dict = new PDFDictionary();
            Dict.initialize(mNav);
            Dict.setKey("Length", pObject, true);
        }

        #endregion //Length

        #region Data

        /// <summary>
        /// Fills the caller's pNav through getStreamData; the boolean that call returns is not
        /// passed on, so use hasData to learn whether stream data exists.
        /// </summary>
        public void getData(PDFNavigator pNav)
        {
            PDFDictionary Dict = new PDFDictionary();
            Dict.initialize(mNav);
            Dict.getStreamData(pNav);
        }

        /// <summary>
        /// The answer is the result of getStreamData on a navigator that is then discarded.
        /// </summary>
        public bool hasData()
        {
            PDFDictionary Dict = new PDFDictionary();
            Dict.initialize(mNav);
            PDFNavigator ValueNav = new PDFNavigator();
            return Dict.getStreamData(ValueNav);
        }

        public bool removeData()
        {
            return true;
        }

        /// <summary>
        /// pLength gives how many bytes of pBuffer are stored; initialize passes the same number it
        /// writes as Length, so the two agree.
        /// </summary>
        public void setData(byte[] pBuffer, int pLength)
        {
            PDFDictionary Dict = new PDFDictionary();
            Dict.initialize(mNav);
            Dict.setStreamData(pBuffer, pLength);
        }

        #endregion //Data

        #region Type

        /// <summary>
        /// Reads Type the same way as getLength, but as a string.
        /// </summary>
        public string getType()
        {
            PDFDictionary Dict = new PDFDictionary();
            Dict.initialize(mNav);
            PDFNavigator ValueNav = new PDFNavigator();
            if (!Dict.getKey("Type", ValueNav))
            {
                // An absent Type yields getDefaultType, /XObject, rather than an error.
                return getDefaultType();
            }

            if (ValueNav.getType() == PDFObjectType.ePDFIndirectReference)
            {
                PDFIndirectReference IndirectRef = new PDFIndirectReference();
                IndirectRef.initialize(ValueNav);
                if (!IndirectRef.resolve(ValueNav))
                {
                    throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                ValueNav.advanceObjHeader();
            }
            return ValueNav.asString();
        }

        /// <summary>
        /// True only when Type is present, even though getType succeeds without it by returning the
        /// default.
        /// </summary>
        public bool hasType()
        {
            PDFDictionary Dict = new PDFDictionary();
            Dict.initialize(mNav);
            PDFNavigator ValueNav = new PDFNavigator();
            return Dict.getKey("Type", ValueNav);
        }

        public bool removeType()
        {
            return true;
        }

        /// <summary>
        /// Writes pObject as given; the defaults in this class carry the leading slash, as in
        /// /XObject.
        /// </summary>
        public void setType(string pObject)
        {
            PDFDictionary Dict = new PDFDictionary();
            Dict.initialize(mNav);
            Dict.setKey("Type", pObject, true);
        }

        public string getDefaultType()
        {
            return "/XObject";
        }

        #endregion //Type

        #region Subtype

        /// <summary>
        /// Subtype has no fallback: a missing key throws ERR_PDF_REQUIRED_KEY_NOT_FOUND, and
        /// getDefaultSubtype is not consulted.
        /// </summary>
        public string getSubtype()
        {
            PDFDictionary Dict = new PDFDictionary();
            Dict.initialize(mNav);
            PDFNavigator ValueNav = new PDFNavigator();
            if (!Dict.getKey("Subtype", ValueNav))
            {
                throw new Exception("ERR_PDF_REQUIRED_KEY_NOT_FOUND");
            }

            if (ValueNav.getType() == PDFObjectType.ePDFIndirectReference)
            {
                PDFIndirectReference IndirectRef = new PDFIndirectReference();
                IndirectRef.initialize(ValueNav);
                if (!IndirectRef.resolve(ValueNav))
                {
                    throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                ValueNav.advanceObjHeader();
            }
            return ValueNav.asString();
        }

        public bool hasSubtype()
        {
            PDFDictionary Dict = new PDFDictionary();
            Dict.initialize(mNav);
            PDFNavigator ValueNav = new PDFNavigator();
            return Dict.getKey("Subtype", ValueNav);
        }

        public bool removeSubtype()
        {
            return true;
        }

        public void setSubtype(string pObject)
        {
            PDFDictionary Dict = new PDFDictionary();
            Dict.initialize(mNav);
            Dict.setKey("Subtype", pObject, true);
        }

        public string getDefaultSubtype()
        {
            return "/XObject";
        }

        #endregion //Subtype

        #region FormType

        /// <summary>
        /// Reads FormType the same way as getLength, resolving an indirect value in place and
        /// reading it with asInt32.
        /// </summary>
        public int getFormType()
        {
            PDFDictionary Dict = new PDFDictionary();
            Dict.initialize(mNav);
            PDFNavigator ValueNav = new PDFNavigator();
            if (!Dict.getKey("FormType", ValueNav))
            {
                // An absent FormType gives getDefaultFormType, which is 1.
                return getDefaultFormType();
            }

            if (ValueNav.getType() == PDFObjectType.ePDFIndirectReference)
            {
                PDFIndirectReference IndirectRef = new PDFIndirectReference();
                IndirectRef.initialize(ValueNav);
                if (!IndirectRef.resolve(ValueNav))
                {
                    throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                ValueNav.advanceObjHeader();
            }
            return ValueNav.asInt32();
        }

        /// <summary>
        /// Reports only whether the key is stored; getFormType returns 1 when it is not.
        /// </summary>
        public bool hasFormType()
        {
            PDFDictionary Dict = new PDFDictionary();
            Dict.initialize(mNav);
            PDFNavigator ValueNav = new PDFNavigator();
            return Dict.getKey("FormType", ValueNav);
        }

        public bool removeFormType()
        {
            return true;
        }

        public void setFormType(int pObject)
        {
            PDFDictionary Dict = new PDFDictionary();
            Dict.initialize(mNav);
            Dict.setKey("FormType", pObject, true);
        }

        public int getDefaultFormType()
        {
            return 1;
        }

        #endregion //FormType

        #region DecodeParms

        /// <summary>
        /// A missing DecodeParms throws ERR_PDF_KEY_NOT_FOUND; no default object is built.
        /// </summary>
        public NAPDecodeParms getDecodeParms()
        {
            PDFDictionary Dict = new PDFDictionary();
            Dict.initialize(mNav);
            PDFNavigator ValueNav = new PDFNavigator();
            if (!Dict.getKey("DecodeParms", ValueNav))
            {
                throw new Exception("ERR_PDF_KEY_NOT_FOUND");
            }

            if (ValueNav.getType() == PDFObjectType.ePDFIndirectReference)
            {
                PDFIndirectReference IndirectRef = new PDFIndirectReference();
                IndirectRef.initialize(ValueNav);
                PDFNavigator OutNav = new PDFNavigator();
                // The reference is resolved into the separate navigator OutNav, which after
                // advanceObjHeader backs the returned NAPDecodeParms.
                if (!IndirectRef.resolve(OutNav))
                {
                    throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                OutNav.advanceObjHeader();
                return new NAPDecodeParms(OutNav);
            }
            return new NAPDecodeParms(ValueNav);
        }

        public bool hasDecodeParms()
        {
            PDFDictionary Dict = new PDFDictionary();
            Dict.initialize(mNav);
            PDFNavigator ValueNav = new PDFNavigator();
            return Dict.getKey("DecodeParms", ValueNav);
        }

        public NAPDecodeParms createDecodeParms()
        {
            PDFDictionary Dict = new PDFDictionary();
            Dict.initialize(mNav);
            PDFNavigator NewNav = new PDFNavigator();
            // Allocates a new object in mNav.mTable and records it under DecodeParms with
            // createKey; the returned accessor wraps that new object.
            mNav.mTable.createObject(NewNav);
            // The reference always carries generation 0: a new object numbered 7 is written as 7 0
            // R.
            string Reference = NewNav.mObjectIdentifier.ToString() + " 0 R";
            Dict.createKey("DecodeParms", Reference);
            return new NAPDecodeParms(NewNav);
        }

        /// <summary>
        /// Links an existing parameters object: for object 7, generation 2 the value becomes 7 2 R,
        /// written with setKey.
        /// </summary>
        public void setDecodeParms(NAPDecodeParms pObject)
        {
            PDFDictionary Dict = new PDFDictionary();
            Dict.initialize(mNav);
            string Reference = pObject.mNav.mObjectIdentifier.ToString() + " " + pObject.mNav.mGenerationNumber.ToString() + " R";
            Dict.setKey("DecodeParms", Reference, true);
        }

        /// <summary>
        /// Same reference string as setDecodeParms, but written with createKey instead of setKey.
        /// </summary>
        public void createDecodeParms(NAPDecodeParms pObject)
        {
            PDFDictionary Dict = new PDFDictionary();
            Dict.initialize(mNav);
            string Reference = pObject.mNav.mObjectIdentifier.ToString() + " " + pObject.mNav.mGenerationNumber.ToString() + " R";
            Dict.createKey("DecodeParms", Reference);
        }

        public bool deleteDecodeParms()
        {
            return false;
        }

        #endregion //DecodeParms

        #region BBox

        /// <summary>
        /// BBox is fetched like DecodeParms: a missing key throws, an indirect value is resolved
        /// into its own navigator, and the result is wrapped as NAPRectangle.
        /// </summary>
        public NAPRectangle getBBox()
        {
            PDFDictionary Dict = new PDFDictionary();
            Dict.initialize(mNav);
            PDFNavigator ValueNav = new PDFNavigator();
            if (!Dict.getKey("BBox", ValueNav))
            {
                throw new Exception("ERR_PDF_KEY_NOT_FOUND");
            }

            if (ValueNav.getType() == PDFObjectType.ePDFIndirectReference)
            {
                PDFIndirectReference IndirectRef = new PDFIndirectReference();
                IndirectRef.initialize(ValueNav);
                PDFNavigator OutNav = new PDFNavigator();
                if (!IndirectRef.resolve(OutNav))
                {
                    throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                OutNav.advanceObjHeader();
                return new NAPRectangle(OutNav);
            }
            return new NAPRectangle(ValueNav);
        }

        public bool hasBBox()
        {
            PDFDictionary Dict = new PDFDictionary();
            Dict.initialize(mNav);
            PDFNavigator ValueNav = new PDFNavigator();
            return Dict.getKey("BBox", ValueNav);
        }

        /// <summary>
        /// Adds a new object and a BBox entry referring to it as N 0 R; the rectangle's contents
        /// are written through the returned NAPRectangle.
        /// </summary>
        public NAPRectangle createBBox()
        {
            PDFDictionary Dict = new PDFDictionary();
            Dict.initialize(mNav);
            PDFNavigator NewNav = new PDFNavigator();
            mNav.mTable.createObject(NewNav);
            string Reference = NewNav.mObjectIdentifier.ToString() + " 0 R";
            Dict.createKey("BBox", Reference);
            return new NAPRectangle(NewNav);
        }

        /// <summary>
        /// For a rectangle held as object 15, generation 0, BBox becomes 15 0 R.
        /// </summary>
        public void setBBox(NAPRectangle pObject)
        {
            PDFDictionary Dict = new PDFDictionary();
            Dict.initialize(mNav);
            string Reference = pObject.mNav.mObjectIdentifier.ToString() + " " + pObject.mNav.mGenerationNumber.ToString() + " R";
            Dict.setKey("BBox", Reference, true);
        }

        public void createBBox(NAPRectangle pObject)
        {
            PDFDictionary Dict = new PDFDictionary();
            Dict.initialize(mNav);
            string Reference = pObject.mNav.mObjectIdentifier.ToString() + " " + pObject.mNav.mGenerationNumber.ToString() + " R";
            Dict.createKey("BBox", Reference);
        }

        public bool deleteBBox()
        {
            return false;
        }

        #endregion //BBox

        #region Group

        /// <summary>
        /// Group follows the same pattern and returns an NAPPageGroup over the resolved or direct
        /// value.
        /// </summary>
        public NAPPageGroup getGroup()
        {
            PDFDictionary Dict = new PDFDictionary();
            Dict.initialize(mNav);
            PDFNavigator ValueNav = new PDFNavigator();
            if (!Dict.getKey("Group", ValueNav))
            {
                throw new Exception("ERR_PDF_KEY_NOT_FOUND");
            }

            if (ValueNav.getType() == PDFObjectType.ePDFIndirectReference)
            {
                PDFIndirectReference IndirectRef = new PDFIndirectReference();
                IndirectRef.initialize(ValueNav);
                PDFNavigator OutNav = new PDFNavigator();
                if (!IndirectRef.resolve(OutNav))
                {
                    throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                OutNav.advanceObjHeader();
                return new NAPPageGroup(OutNav);
            }
            return new NAPPageGroup(ValueNav);
        }

        public bool hasGroup()
        {
            PDFDictionary Dict = new PDFDictionary();
            Dict.initialize(mNav);
            PDFNavigator ValueNav = new PDFNavigator();
            return Dict.getKey("Group", ValueNav);
        }

        /// <summary>
        /// Creates the group as a new indirect object; the Group key holds only its reference.
        /// </summary>
        public NAPPageGroup createGroup()
        {
            PDFDictionary Dict = new PDFDictionary();
            Dict.initialize(mNav);
            PDFNavigator NewNav = new PDFNavigator();
            mNav.mTable.createObject(NewNav);
            string Reference = NewNav.mObjectIdentifier.ToString() + " 0 R";
            Dict.createKey("Group", Reference);
            return new NAPPageGroup(NewNav);
        }

        public void setGroup(NAPPageGroup pObject)
        {
            PDFDictionary Dict = new PDFDictionary();
            Dict.initialize(mNav);
            string Reference = pObject.mNav.mObjectIdentifier.ToString() + " " + pObject.mNav.mGenerationNumber.ToString() + " R";
            Dict.setKey("Group", Reference, true);
        }

        /// <summary>
        /// Writes the reference with createKey, where setGroup uses setKey with the flag true.
        /// </summary>
        public void createGroup(NAPPageGroup pObject)
        {
            PDFDictionary Dict = new PDFDictionary();
            Dict.initialize(mNav);
            string Reference = pObject.mNav.mObjectIdentifier.ToString() + " " + pObject.mNav.mGenerationNumber.ToString() + " R";
            Dict.createKey("Group", Reference);
        }

        public bool deleteGroup()
        {
            return false;
        }

        #endregion //Group

        #region Matrix

        /// <summary>
        /// A missing Matrix throws here; this class supplies no default matrix.
        /// </summary>
        public NAPMatrix getMatrix()
        {
            PDFDictionary Dict = new PDFDictionary();
            Dict.initialize(mNav);
            PDFNavigator ValueNav = new PDFNavigator();
            if (!Dict.getKey("Matrix", ValueNav))
            {
                throw new Exception("ERR_PDF_KEY_NOT_FOUND");
            }

            if (ValueNav.getType() == PDFObjectType.ePDFIndirectReference)
            {
                PDFIndirectReference IndirectRef = new PDFIndirectReference();
                IndirectRef.initialize(ValueNav);
                PDFNavigator OutNav = new PDFNavigator();
                if (!IndirectRef.resolve(OutNav))
                {
                    throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                OutNav.advanceObjHeader();
                return new NAPMatrix(OutNav);
            }
            return new NAPMatrix(ValueNav);
        }

        public bool hasMatrix()
        {
            PDFDictionary Dict = new PDFDictionary();
            Dict.initialize(mNav);
            PDFNavigator ValueNav = new PDFNavigator();
            return Dict.getKey("Matrix", ValueNav);
        }

        /// <summary>
        /// Matrix is created as a separate object linked by reference, like the other create
        /// methods.
        /// </summary>
        public NAPMatrix createMatrix()
        {
            PDFDictionary Dict = new PDFDictionary();
            Dict.initialize(mNav);
            PDFNavigator NewNav = new PDFNavigator();
            mNav.mTable.createObject(NewNav);
            string Reference = NewNav.mObjectIdentifier.ToString() + " 0 R";
            Dict.createKey("Matrix", Reference);
            return new NAPMatrix(NewNav);
        }

        /// <summary>
        /// Stores a reference to pObject's object, using its number and generation.
        /// </summary>
        public void setMatrix(NAPMatrix pObject)
        {
            PDFDictionary Dict = new PDFDictionary();
            Dict.initialize(mNav);
            string Reference = pObject.mNav.mObjectIdentifier.ToString() + " " + pObject.mNav.mGenerationNumber.ToString() + " R";
            Dict.setKey("Matrix", Reference, true);
        }

        public void createMatrix(NAPMatrix pObject)
        {
            PDFDictionary Dict = new PDFDictionary();
            Dict.initialize(mNav);
            string Reference = pObject.mNav.mObjectIdentifier.ToString() + " " + pObject.mNav.mGenerationNumber.ToString() + " R";
            Dict.createKey("Matrix", Reference);
        }

        public bool deleteMatrix()
        {
            return false;
        }

        #endregion //Matrix

        #region Resources

        /// <summary>
        /// Returns the Resources accessor over the direct or resolved dictionary; a missing key
        /// throws ERR_PDF_KEY_NOT_FOUND.
        /// </summary>
        public NAPResource getResources()
        {
            PDFDictionary Dict = new PDFDictionary();
            Dict.initialize(mNav);
            PDFNavigator ValueNav = new PDFNavigator();
            if (!Dict.getKey("Resources", ValueNav))
            {
                throw new Exception("ERR_PDF_KEY_NOT_FOUND");
            }

            if (ValueNav.getType() == PDFObjectType.ePDFIndirectReference)
            {
                PDFIndirectReference IndirectRef = new PDFIndirectReference();
                IndirectRef.initialize(ValueNav);
                PDFNavigator OutNav = new PDFNavigator();
                if (!IndirectRef.resolve(OutNav))
                {
                    throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                OutNav.advanceObjHeader();
                return new NAPResource(OutNav);
            }
            return new NAPResource(ValueNav);
        }

        public bool hasResources()
        {
            PDFDictionary Dict = new PDFDictionary();
            Dict.initialize(mNav);
            PDFNavigator ValueNav = new PDFNavigator();
            return Dict.getKey("Resources", ValueNav);
        }

        /// <summary>
        /// Adds a new Resources object plus its N 0 R entry, returned as NAPResource.
        /// </summary>
        public NAPResource createResources()
        {
            PDFDictionary Dict = new PDFDictionary();
            Dict.initialize(mNav);
            PDFNavigator NewNav = new PDFNavigator();
            mNav.mTable.createObject(NewNav);
            string Reference = NewNav.mObjectIdentifier.ToString() + " 0 R";
            Dict.createKey("Resources", Reference);
            return new NAPResource(NewNav);
        }

        public void setResources(NAPResource pObject)
        {
            PDFDictionary Dict = new PDFDictionary();
            Dict.initialize(mNav);
            string Reference = pObject.mNav.mObjectIdentifier.ToString() + " " + pObject.mNav.mGenerationNumber.ToString() + " R";
            Dict.setKey("Resources", Reference, true);
        }

        /// <summary>
        /// Writes pObject's own number and generation with createKey, for example 20 1 R.
        /// </summary>
        public void createResources(NAPResource pObject)
        {
            PDFDictionary Dict = new PDFDictionary();
            Dict.initialize(mNav);
            string Reference = pObject.mNav.mObjectIdentifier.ToString() + " " + pObject.mNav.mGenerationNumber.ToString() + " R";
            Dict.createKey("Resources", Reference);
        }

        public bool deleteResources()
        {
            return false;
        }

        #endregion //Resources

        /// <summary>
        /// Initializes a new form dictionary with its stream data and subtype.
        /// </summary>
        public void initialize(int pLength, byte[] pBuffer, string pSubtype)
        {
            // Runs first so the setters that follow, each of which wraps mNav in a PDFDictionary,
            // work on a dictionary object.
            mNav.initializeObject(PDFObjectType.ePDFDictionary);
            // Length is written before the stream data, and both take pLength: a 512-byte buffer
            // with pLength 512 stores all of it and records Length 512.
            setLength(pLength);
            setData(pBuffer, pLength);
            // Subtype comes from the caller; Type is not written, so getType reports the /XObject
            // default unless setType is called.
            setSubtype(pSubtype);
        }
    }
}
