using System;
namespace RaltaRia
{
    /// <summary>
    /// Wraps a ToUnicode stream: Length and Filter live in the stream dictionary, the mapping bytes
    /// in the stream data.
    /// </summary>
    internal class NAPToUnicode
    {
        public RaltaRiaNavigator mNav;
        public NAPToUnicode(RaltaRiaNavigator pNav) { mNav = new RaltaRiaNavigator(); mNav.initWithNavigator(pNav); }
        public NAPToUnicode() { mNav = new RaltaRiaNavigator(); }
        public int getLength()
        {
            RaltaRiaDictionary lDict = new RaltaRiaDictionary();
            lDict.initialize(mNav);
            RaltaRiaNavigator lObj = new RaltaRiaNavigator();
            if (!lDict.getKey("Length", lObj))
            {
                throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
            }
            if (lObj.getType() == PDFObjectType.ePDFIndirectReference)
            {
                RaltaRiaIndirectReference lIndirectRef = new RaltaRiaIndirectReference();
                lIndirectRef.initialize(lObj);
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
            RaltaRiaDictionary lDict = new RaltaRiaDictionary();
            lDict.initialize(mNav);
            RaltaRiaNavigator lObj = new RaltaRiaNavigator();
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
            RaltaRiaDictionary lDict = new RaltaRiaDictionary();
            lDict.initialize(mNav);
            lDict.setKey("Length", pObject, true);
        }
        /// <summary>
        /// Reads the stream body into pNav; hasData looks for a "Data" dictionary key, which is a
        /// separate check from this read.
        /// </summary>
        public void getData(RaltaRiaNavigator pNav)
        {
            RaltaRiaDictionary lDict = new RaltaRiaDictionary();
            lDict.initialize(mNav);
            lDict.getStreamData(pNav);
        }
        public bool hasData()
        {
            RaltaRiaDictionary lDict = new RaltaRiaDictionary();
            lDict.initialize(mNav);
            RaltaRiaNavigator lObj = new RaltaRiaNavigator();
            if (!lDict.getKey("Data", lObj))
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
            RaltaRiaDictionary lDict = new RaltaRiaDictionary();
            lDict.initialize(mNav);
            lDict.setStreamData(pBuffer, pLength);
        }
        public string getFilter()
        {
            RaltaRiaDictionary lDict = new RaltaRiaDictionary();
            lDict.initialize(mNav);
            RaltaRiaNavigator lObj = new RaltaRiaNavigator();
            if (!lDict.getKey("Filter", lObj))
            {
                throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
            }
            if (lObj.getType() == PDFObjectType.ePDFIndirectReference)
            {
                RaltaRiaIndirectReference lIndirectRef = new RaltaRiaIndirectReference();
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
            RaltaRiaDictionary lDict = new RaltaRiaDictionary();
            lDict.initialize(mNav);
            RaltaRiaNavigator lObj = new RaltaRiaNavigator();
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
            RaltaRiaDictionary lDict = new RaltaRiaDictionary();
            lDict.initialize(mNav);
            lDict.setKey("Filter", pObject, true);
        }
        /// <summary>
        /// Length is written before the data and pLength is used for both, so it has to match the
        /// number of bytes taken from pBuffer.
        /// </summary>
        public void initialize(int pLength, byte[] pBuffer)
        {
            mNav.initializeObject(PDFObjectType.ePDFDictionary);
            setLength(pLength);
            setData(pBuffer, pLength);
        }
    }
}
