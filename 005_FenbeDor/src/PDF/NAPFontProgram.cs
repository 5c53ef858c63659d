/*
 * Reads and writes the entries of a font program stream: its Length, Length1, Length2 and Length3
 * integers, its Filter string and its stream body. Each accessor builds a new PDFDictionary view
 * over mNav, so no value is cached between calls and a setter's change shows on the next read. The
 * getters share one path: look up the key, throw if it is absent, resolve an indirect reference in
 * place, then convert the value. initialize makes mNav a dictionary and then fills in Length and
 * the data, so a new wrapper needs that call before anything else.
 */
using System;

namespace PDF
{
    /// <summary>
    /// Wraps an embedded font program stream dictionary; each accessor reads through a fresh
    /// dictionary view over mNav.
    /// </summary>
    class NAPFontProgram
    {
        #region Constructors

        /// <summary>
        /// The only state in the class; every accessor reads and writes at the position this
        /// navigator holds.
        /// </summary>
        public PDFNavigator mNav;

        /// <summary>
        /// Copies pNav's position into a navigator owned by this wrapper, so later moves of pNav do
        /// not change where this wrapper reads.
        /// </summary>
        public NAPFontProgram(PDFNavigator pNav)
        {
            mNav = new PDFNavigator();
            mNav.initWithNavigator(pNav);
        }

        /// <summary>
        /// Leaves mNav without an object; initialize gives it a dictionary before any key is read
        /// or written.
        /// </summary>
        public NAPFontProgram()
        {
            mNav = new PDFNavigator();
        }

        #endregion
        #region Members

        #endregion
        #region Length

        /// <summary>
        /// Throws when Length is absent; a referenced Length is resolved and its header skipped
        /// before reading.
        /// </summary>
        public Int32 getLength()
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(this.mNav);
            // Receives the position of the Length value from getKey; the same object is then
            // reused to hold the resolved target.
            PDFNavigator valueObj = new PDFNavigator();

            if (!lDict.getKey("Length", valueObj))
            {
                // A missing key throws rather than returning a default, so call hasLength first
                // when Length may be absent.
                throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
            }

            // refO is built from valueObj, and resolve then moves valueObj onto the target object.
            // advanceObjHeader skips the object header so asInt32 reads the number itself. For
            // example, an entry of 12 0 R pointing at an object that holds 2048 returns 2048.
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

        /// <summary>
        /// Only tests that the key exists. The value is not resolved, so an unresolvable reference
        /// still gives true here while getLength throws.
        /// </summary>
        public bool hasLength()
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(this.mNav);
            PDFNavigator valueObj = new PDFNavigator();

            if (!lDict.getKey("Length", valueObj))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns true without removing Length.
        /// </summary>
        public bool removeLength()
        {
            return true;
        }

        public void setLength(Int32 pObject)
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(this.mNav);
            // Writes Length as a direct integer through a new dictionary view. The third argument
            // is true for every setter in this class.
            lDict.setKey("Length", pObject, true);
        }



        #endregion
        #region Length1

        /// <summary>
        /// Length1, Length2 and Length3 each throw on a missing key and resolve references the same
        /// way as Length.
        /// </summary>
        public Int32 getLength1()
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(this.mNav);
            PDFNavigator valueObj = new PDFNavigator();

            // These blocks differ only in the key string, so a copied block must change the key in
            // getKey, hasKey and setKey together.
            if (!lDict.getKey("Length1", valueObj))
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

        public bool hasLength1()
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(this.mNav);
            PDFNavigator valueObj = new PDFNavigator();

            if (!lDict.getKey("Length1", valueObj))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns true without removing Length1.
        /// </summary>
        public bool removeLength1()
        {
            return true;
        }

        public void setLength1(Int32 pObject)
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(this.mNav);
            lDict.setKey("Length1", pObject, true);
        }



        #endregion
        #region Length2

        public Int32 getLength2()
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(this.mNav);
            PDFNavigator valueObj = new PDFNavigator();

            // Same lookup as Length1 with key Length2; a missing entry throws the optional-key
            // error.
            if (!lDict.getKey("Length2", valueObj))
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

        public bool hasLength2()
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(this.mNav);
            PDFNavigator valueObj = new PDFNavigator();

            if (!lDict.getKey("Length2", valueObj))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns true without removing Length2.
        /// </summary>
        public bool removeLength2()
        {
            return true;
        }

        public void setLength2(Int32 pObject)
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(this.mNav);
            lDict.setKey("Length2", pObject, true);
        }



        #endregion
        #region Length3

        public Int32 getLength3()
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(this.mNav);
            PDFNavigator valueObj = new PDFNavigator();

            // Same lookup with key Length3; a value that resolves to a reference is read only
            // after its header is skipped.
            if (!lDict.getKey("Length3", valueObj))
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

        public bool hasLength3()
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(this.mNav);
            PDFNavigator valueObj = new PDFNavigator();

            if (!lDict.getKey("Length3", valueObj))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns true without removing Length3.
        /// </summary>
        public bool removeLength3()
        {
            return true;
        }

        public void setLength3(Int32 pObject)
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(this.mNav);
            lDict.setKey("Length3", pObject, true);
        }



        #endregion
        #region Data

        /// <summary>
        /// Reads the stream body into pNav rather than a dictionary key.
        /// </summary>
        public void getData(PDFNavigator pNav)
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(this.mNav);
            // The boolean from getStreamData is discarded here, so call hasData first to learn
            // whether a body was found.
            lDict.getStreamData(pNav);
        }

        /// <summary>
        /// Checks that a stream body follows the dictionary, the bytes getData returns.
        /// </summary>
        public bool hasData()
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(this.mNav);
            PDFNavigator valueObj = new PDFNavigator();

            // Reads the body into a scratch navigator that is dropped afterwards; only whether a
            // body was found is returned.
            if (!lDict.getStreamData(valueObj))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns true and leaves the stream data unchanged.
        /// </summary>
        public bool removeData()
        {
            return true;
        }

        /// <summary>
        /// pLength gives how many bytes of pBuffer form the stream.
        /// </summary>
        public void setData(byte[] pBuffer, Int32 pLength)
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(this.mNav);
            // setData does not update Length itself; initialize keeps the two in step by passing
            // the same pLength to setLength and setData.
            lDict.setStreamData(pBuffer, pLength);
        }



        #endregion
        #region Filter

        /// <summary>
        /// Returns Filter through asString, so an array of filters is not split into names.
        /// </summary>
        public String getFilter()
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(this.mNav);
            PDFNavigator valueObj = new PDFNavigator();

            // A missing Filter throws, the same as for the Length keys.
            if (!lDict.getKey("Filter", valueObj))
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
            return valueObj.asString();
        }

        public bool hasFilter()
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(this.mNav);
            PDFNavigator valueObj = new PDFNavigator();

            if (!lDict.getKey("Filter", valueObj))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns true without removing Filter.
        /// </summary>
        public bool removeFilter()
        {
            return true;
        }

        public void setFilter(String pObject)
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(this.mNav);
            // Writes pObject exactly as given; nothing here adds a leading slash or checks the
            // filter name.
            lDict.setKey("Filter", pObject, true);
        }



        #endregion

        /// <summary>
        /// Length is written before the data, and the same pLength is passed to both so the Length
        /// entry matches the stored byte count, for example 2048 for a 2048-byte program.
        /// </summary>
        public void initialize(Int32 pLength, byte[] pBuffer)
        {
            // Gives mNav a new empty dictionary first, because the setters below write into a
            // dictionary at mNav's position.
            this.mNav.initializeObject(PDFObjectType.ePDFDictionary);
            setLength(pLength);
            setData(pBuffer, pLength);
        }
    }
}
