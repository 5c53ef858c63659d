/*
 * Reads and writes a ToUnicode stream object through its own copy of a navigator, building a fresh
 * PDFDictionary view over mNav on every call instead of keeping one. The Length and Filter getters
 * throw when their key is absent, and follow one indirect reference before converting the value.
 * The has-methods only test whether the key or stream body is present. The setters replace the
 * key, and initialize resets the object to an empty dictionary before writing Length and then the
 * data.
 */
using System;
namespace PDF
{
    /// <summary>
    /// Wraps a ToUnicode stream: Length and Filter live in the stream dictionary, the mapping bytes
    /// in the stream data.
    /// </summary>
    internal class NAPToUnicode
    {
        public PDFNavigator mNav;
        /// <summary>
        /// Copies the caller's navigator position, so moving mNav here never moves the navigator
        /// that was passed in.
        /// </summary>
        public NAPToUnicode(PDFNavigator pNav) { mNav = new PDFNavigator(); mNav.initWithNavigator(pNav); }
        /// <summary>
        /// mNav gets no position copied in, so initialize is what gives this wrapper an object to
        /// work on.
        /// </summary>
        public NAPToUnicode() { mNav = new PDFNavigator(); }
        public int getLength()
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(mNav);
            PDFNavigator lObj = new PDFNavigator();
            // A missing Length throws rather than returning a default; call hasLength first when
            // absence is possible.
            if (!lDict.getKey("Length", lObj))
            {
                throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
            }
            if (lObj.getType() == PDFObjectType.ePDFIndirectReference)
            {
                PDFIndirectReference lIndirectRef = new PDFIndirectReference();
                lIndirectRef.initialize(lObj);
                // Resolving into lObj itself moves that navigator onto the referenced object, and
                // advanceObjHeader then steps past its header. For example, a Length of "5 0 R"
                // whose object body is 120 makes asInt32 return 120.
                if (!lIndirectRef.resolve(lObj))
                {
                    throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                lObj.advanceObjHeader();
            }
            return lObj.asInt32();
        }
        public bool hasLength()
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(mNav);
            PDFNavigator lObj = new PDFNavigator();
            if (!lDict.getKey("Length", lObj))
            {
                return false;
            }
            return true;
        }
        public bool removeLength()
        {
            return true;
        }
        public void setLength(int pObject)
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(mNav);
            // The int is passed straight to setKey, which replaces any Length already in the
            // dictionary.
            lDict.setKey("Length", pObject, true);
        }
        /// <summary>
        /// Reads the stream body into pNav; hasData checks that this body is there.
        /// </summary>
        public void getData(PDFNavigator pNav)
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(mNav);
            lDict.getStreamData(pNav);
        }
        public bool hasData()
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(mNav);
            PDFNavigator lObj = new PDFNavigator();
            // lObj is only a scratch target here; just the success flag from getStreamData
            // matters.
            if (!lDict.getStreamData(lObj))
            {
                return false;
            }
            return true;
        }
        public bool removeData()
        {
            return true;
        }
        public void setData(byte[] pBuffer, int pLength)
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(mNav);
            lDict.setStreamData(pBuffer, pLength);
        }
        public string getFilter()
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(mNav);
            PDFNavigator lObj = new PDFNavigator();
            if (!lDict.getKey("Filter", lObj))
            {
                // A missing Filter throws, as with Length; hasFilter is the check to use first.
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
            return lObj.asString();
        }
        public bool hasFilter()
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(mNav);
            PDFNavigator lObj = new PDFNavigator();
            if (!lDict.getKey("Filter", lObj))
            {
                return false;
            }
            return true;
        }
        public bool removeFilter()
        {
            return true;
        }
        public void setFilter(string pObject)
        {
            PDFDictionary lDict = new PDFDictionary();
            lDict.initialize(mNav);
            lDict.setKey("Filter", pObject, true);
        }
        /// <summary>
        /// Length is written before the data and pLength is used for both, so it has to match the
        /// number of bytes taken from pBuffer.
        /// </summary>
        public void initialize(int pLength, byte[] pBuffer)
        {
            // Resetting to an empty dictionary drops any earlier keys, including a Filter, so
            // setFilter must come after initialize.
            mNav.initializeObject(PDFObjectType.ePDFDictionary);
            setLength(pLength);
            setData(pBuffer, pLength);
        }
    }
}
