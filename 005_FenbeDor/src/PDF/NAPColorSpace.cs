/*
 * Reads and writes entries of a PDF dictionary whose values are color space arrays, working
 * through mNav, which each method wraps in a new PDFDictionary. The getter follows an indirect
 * reference to the object it points at before wrapping the value in an NAPColorSpaceArray. The set
 * and create methods store a reference string of the form object number, generation, R.
 * createColorSpaceArray also allocates a new object in the table mNav belongs to.
 */
using System;

namespace PDF
{
    //----------------------------------------------------------------------------
    // NAPColorSpace
    //----------------------------------------------------------------------------
    /// <summary>
    /// Accessor for a dictionary of named color spaces.
    /// </summary>
    internal class NAPColorSpace
    {
        public PDFNavigator mNav;

        /// <summary>
        /// Gives the accessor its own navigator, initialized from pNav; the parameterless
        /// constructor leaves it blank until initialize is called.
        /// </summary>
        public NAPColorSpace(PDFNavigator pNav)
        {
            mNav = new PDFNavigator();
            mNav.initWithNavigator(pNav);
        }

        public NAPColorSpace()
        {
            mNav = new PDFNavigator();
        }

        public NAPColorSpaceArray getColorSpaceArray(string pKey)
        {
            PDFDictionary Dict = new PDFDictionary();
            Dict.initialize(mNav);
            PDFNavigator ValueNav = new PDFNavigator();
            // A missing key is an error here, while hasColorSpaceArray reports the same case as
            // false.
            if (!Dict.getKey(pKey, ValueNav))
            {
                throw new Exception("ERR_PDF_KEY_NOT_FOUND");
            }

            // A referenced value is resolved into a separate navigator and advanced past the
            // object header, so the returned accessor wraps the referenced object rather than the
            // reference.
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
                return new NAPColorSpaceArray(OutNav);
            }
            return new NAPColorSpaceArray(ValueNav);
        }

        public void setColorSpaceArray(string pKey, NAPColorSpaceArray pObject)
        {
            PDFDictionary Dict = new PDFDictionary();
            Dict.initialize(mNav);
            // Writes generation 0 in every case: an object numbered 12 gives 12 0 R, whatever
            // pObject's mGenerationNumber holds.
            string Reference = pObject.mNav.mObjectIdentifier.ToString() + " 0 R";
            Dict.setKey(pKey, Reference, true);
        }

        public bool hasColorSpaceArray(string pKey)
        {
            PDFDictionary Dict = new PDFDictionary();
            Dict.initialize(mNav);
            PDFNavigator ValueNav = new PDFNavigator();
            return Dict.getKey(pKey, ValueNav);
        }

        public NAPColorSpaceArray createColorSpaceArray(string pKey)
        {
            PDFDictionary Dict = new PDFDictionary();
            Dict.initialize(mNav);
            PDFNavigator NewNav = new PDFNavigator();
            // Allocates a new object in mNav's table and links it under pKey with createKey; the
            // returned accessor wraps that new object.
            mNav.mTable.createObject(NewNav);
            string Reference = NewNav.mObjectIdentifier.ToString() + " 0 R";
            Dict.createKey(pKey, Reference);
            return new NAPColorSpaceArray(NewNav);
        }

        public void setKey(string pKey, NAPColorSpaceArray pObject)
        {
            PDFDictionary Dict = new PDFDictionary();
            Dict.initialize(mNav);
            // Uses pObject's own generation number: object 12, generation 3 gives 12 3 R, written
            // with setKey and the flag true.
            string Reference = pObject.mNav.mObjectIdentifier.ToString() + " " + pObject.mNav.mGenerationNumber.ToString() + " R";
            Dict.setKey(pKey, Reference, true);
        }

        public void createKey(string pKey, NAPColorSpaceArray pObject)
        {
            PDFDictionary Dict = new PDFDictionary();
            Dict.initialize(mNav);
            // Same reference string as setKey, but written with createKey instead of setKey.
            string Reference = pObject.mNav.mObjectIdentifier.ToString() + " " + pObject.mNav.mGenerationNumber.ToString() + " R";
            Dict.createKey(pKey, Reference);
        }

        public bool deleteKeyColorSpaceArray(string pKey)
        {
            return false;
        }

        public void initialize()
        {
            // Sets mNav up as a dictionary object, which the key methods then read and write
            // through PDFDictionary.
            mNav.initializeObject(PDFObjectType.ePDFDictionary);
        }
    }
}
