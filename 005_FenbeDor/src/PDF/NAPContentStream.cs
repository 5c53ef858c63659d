/*
 * Wraps a PDF stream object reached through a navigator and reads or writes its Length, Filter and
 * DecodeParms entries and its stream body. Every accessor builds a fresh PDFDictionary over mNav,
 * so nothing is cached between calls and each call sees the object as it is at that moment.
 * Getters for plain values throw when the key is absent and resolve an indirect reference in place
 * before reading; the has methods run the same lookup but return false instead of throwing.
 * DecodeParms is a separate object that the dictionary points to with reference text of the form
 * "id generation R". A new stream is built with initialize, which turns the object into a
 * dictionary before any key is written.
 */
using System;

namespace PDF
{
    class NAPContentStream
    {
        /// <summary>
        /// Navigator on the stream's dictionary; its mTable is also the object table in which
        /// createDecodeParms allocates new objects.
        /// </summary>
        public PDFNavigator mNav;
        
        /// <summary>
        /// Starts from a new navigator initialized from pNav rather than holding pNav itself.
        /// </summary>
        public NAPContentStream(PDFNavigator pNav)
        {
            mNav = new PDFNavigator();
            mNav.initWithNavigator(pNav);
        }

        /// <summary>
        /// The navigator is not yet set to any object here; call initialize before the accessors so
        /// that mNav refers to a dictionary.
        /// </summary>
        public NAPContentStream()
        {
            mNav = new PDFNavigator();
        }

        /// <summary>
        /// Throws when Length is missing, so callers that allow it to be absent should check
        /// hasLength first. If the value is an indirect reference such as "8 0 R", it is resolved
        /// into the same valueNav and moved past the object header, so asInt32 reads the referenced
        /// number instead of the reference.
        /// </summary>
        public Int32 getLength()
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(mNav);
            
            PDFNavigator valueNav = new PDFNavigator();
            if( !dict.getKey( "Length", valueNav ) )
                throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
            
            if( valueNav.getType() == PDFObjectType.ePDFIndirectReference )
            {
                PDFIndirectReference val = new PDFIndirectReference();
                val.initialize(valueNav);
                
                if( !val.resolve( valueNav ) )
                    throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                valueNav.advanceObjHeader();
            }
            return valueNav.asInt32();
        }

        /// <summary>
        /// Same lookup as getLength, but reports absence instead of throwing; nothing is resolved,
        /// so a reference counts as present even if it would not resolve.
        /// </summary>
        public bool hasLength()
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(mNav);
            
            PDFNavigator valueNav = new PDFNavigator();
            if( !dict.getKey( "Length", valueNav ) )
                return false;
            
            return true;
        }

        public bool removeLength()
        {
            return true;
        }

        /// <summary>
        /// Called by initialize with the same count that is passed to setData.
        /// </summary>
        public void setLength(int pObject)
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(mNav);
            dict.setKey("Length", pObject, true);
        }

        /// <summary>
        /// pNav is filled by getStreamData; only hasData, which makes the same call, reports
        /// whether a body was found.
        /// </summary>
        public void getData(PDFNavigator pNav)
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(mNav);
            dict.getStreamData( pNav );
        }

        /// <summary>
        /// Checks that a stream body follows the dictionary.
        /// </summary>
        public bool hasData()
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(mNav);
            
            PDFNavigator valueNav = new PDFNavigator();
            // The navigator is discarded; only the success flag of getStreamData is used.
            if( !dict.getStreamData( valueNav ) )
                return false;
            
            return true;
        }
        
        public bool removeData()
        {
            return true;
        }

        /// <summary>
        /// pLength goes to setStreamData together with the buffer; initialize passes the same value
        /// to setLength.
        /// </summary>
        public void setData(byte[] pBuffer, int pLength)
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(mNav);                
            dict.setStreamData(pBuffer, pLength );    
        }

        /// <summary>
        /// Reads Filter the way getLength reads Length, but through asString; throws when Filter is
        /// absent, so check hasFilter first when it may be missing.
        /// </summary>
        public string getFilter()
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(mNav);
            
            PDFNavigator valueNav = new PDFNavigator();
            if( !dict.getKey( "Filter", valueNav ) )
                throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
            
            if( valueNav.getType() == PDFObjectType.ePDFIndirectReference )
            {
                PDFIndirectReference val = new PDFIndirectReference();
                val.initialize(valueNav);
                
                if( !val.resolve( valueNav ) )
                    throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                valueNav.advanceObjHeader();
            }
            return valueNav.asString();
        }

        public bool hasFilter()
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(mNav);
            
            PDFNavigator valueNav = new PDFNavigator();
            if( !dict.getKey( "Filter", valueNav ) )
                return false;
            
            return true;
        }

        public bool removeFilter()
        {
            return true;
        }

        public void setFilter(string pObject)
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(mNav);
            dict.setKey("Filter", pObject, true);
        }

        /// <summary>
        /// Throws ERR_PDF_KEY_NOT_FOUND when absent. A reference is resolved into a separate
        /// resultNav, and the returned wrapper sits on that resolved object; a direct value is
        /// wrapped at the position where getKey left valueNav.
        /// </summary>
        public NAPDecodeParms getDecodeParms()
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(mNav);
            
            PDFNavigator valueNav = new PDFNavigator();
            if( !dict.getKey( "DecodeParms", valueNav ) )
                throw new Exception("ERR_PDF_KEY_NOT_FOUND");
            
            if( valueNav.getType() == PDFObjectType.ePDFIndirectReference )
            {
                PDFIndirectReference val = new PDFIndirectReference();
                val.initialize(valueNav);
                
                PDFNavigator resultNav = new PDFNavigator();
                if( !val.resolve( resultNav ) )
                    throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                resultNav.advanceObjHeader();
                return new NAPDecodeParms(resultNav);
            }
            return new NAPDecodeParms(valueNav);
        }

        public bool hasDecodeParms()
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(mNav);
            
            PDFNavigator valueNav = new PDFNavigator();
            if( !dict.getKey( "DecodeParms", valueNav ) )
                return false;
            
            return true;
        }

        /// <summary>
        /// Allocates a new object in mNav's table, points resultNav at it and adds DecodeParms as a
        /// reference with generation 0; for object 12 the key receives "12 0 R". The returned
        /// wrapper is positioned on the new object.
        /// </summary>
        public NAPDecodeParms createDecodeParms()
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(mNav);
            
            PDFNavigator resultNav = new PDFNavigator();
            mNav.mTable.createObject(resultNav);
            string refValue = resultNav.mObjectIdentifier.ToString() + " 0 R";
            dict.createKey("DecodeParms", refValue);
            return new NAPDecodeParms(resultNav);
        }

        /// <summary>
        /// Links an existing NAPDecodeParms through its own object id and generation; id 12 with
        /// generation 3 gives "12 3 R". Written with setKey, while the overload of
        /// createDecodeParms below writes the same text with createKey.
        /// </summary>
        public void setDecodeParms(NAPDecodeParms pObject)
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(mNav);
            string refValue = pObject.mNav.mObjectIdentifier.ToString() + 
                " " + pObject.mNav.mGenerationNumber.ToString() + " R";
            dict.setKey("DecodeParms", refValue, true);
        }

        /// <summary>
        /// Builds the same reference text as setDecodeParms, but adds it with createKey.
        /// </summary>
        public void createDecodeParms(NAPDecodeParms pObject)
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(mNav);
            string refValue = pObject.mNav.mObjectIdentifier.ToString() + 
                " " + pObject.mNav.mGenerationNumber.ToString() + " R";
            dict.createKey("DecodeParms", refValue);
        }

        public bool deleteDecodeParms()
        {
            return false;
        }

        /// <summary>
        /// Turns mNav into a dictionary first, because setLength and setData both open mNav as a
        /// PDFDictionary. Then Length is set to pLength and the buffer is attached with the same
        /// count; for example, pLength 5 gives Length 5, and setStreamData is called with 5.
        /// </summary>
        public void initialize(int pLength,
            byte[] pBuffer)
        {
            mNav.initializeObject( PDFObjectType.ePDFDictionary );
            
            setLength( pLength );
            setData( pBuffer, pLength );
        }

    }
}
