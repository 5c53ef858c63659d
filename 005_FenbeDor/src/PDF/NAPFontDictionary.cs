/*
 * Wraps a PDF font dictionary reached through a navigator and reads or writes its Type, Subtype,
 * BaseFont, FirstChar, LastChar, Encoding and Name values, along with its links to Widths,
 * FontDescriptor, DescendantFonts and ToUnicode objects. Every accessor builds a fresh
 * PDFDictionary over mNav, and the navigator is the class's only state. Scalar getters throw when
 * their key is missing and resolve an indirect reference in place before reading. Linked-object
 * getters resolve into a separate navigator and return a wrapper around it. The create methods
 * either allocate a new object in mNav's table and reference it, or reference an existing
 * wrapper's object. initialize turns the object into a dictionary and then sets Type, Subtype and
 * BaseFont.
 */
using System;

namespace PDF
{
    class NAPFontDictionary
    {
        /// <summary>
        /// Navigator on the font dictionary; its mTable is where the parameterless create methods
        /// allocate new objects.
        /// </summary>
        public PDFNavigator mNav;
        
        /// <summary>
        /// Starts from a new navigator initialized from pNav rather than keeping pNav itself.
        /// </summary>
        public NAPFontDictionary(PDFNavigator pNav)
        {
            mNav = new PDFNavigator();
            mNav.initWithNavigator(pNav);
        }

        /// <summary>
        /// The navigator is not set to any object here; initialize must run before any accessor,
        /// since each one opens mNav as a dictionary.
        /// </summary>
        public NAPFontDictionary()
        {
            mNav = new PDFNavigator();
        }

        /// <summary>
        /// Throws ERR_PDF_REQUIRED_KEY_NOT_FOUND when Type is missing, while BaseFont, FirstChar,
        /// LastChar, Encoding and Name throw ERR_PDF_OPTIONAL_KEY_NOT_FOUND instead; hasType avoids
        /// the exception either way.
        /// </summary>
        public string getType()
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(mNav);
            
            PDFNavigator valueNav = new PDFNavigator();
            if( !dict.getKey( "Type", valueNav ) )
                throw new Exception("ERR_PDF_REQUIRED_KEY_NOT_FOUND");
            
            if( valueNav.getType() == PDFObjectType.ePDFIndirectReference )
            {
                PDFIndirectReference val = new PDFIndirectReference();
                val.initialize(valueNav);
                
                // Resolving writes into valueNav itself, so the reference is replaced by the
                // object it points to.
                if( !val.resolve( valueNav ) )
                    throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                // Moves past the object header so that asString reads the value rather than the
                // header of the resolved object.
                valueNav.advanceObjHeader();
            }
            return valueNav.asString();
        }

        /// <summary>
        /// Only tests whether the key exists; a reference counts as present even if it would not
        /// resolve.
        /// </summary>
        public bool hasType()
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(mNav);
            
            PDFNavigator valueNav = new PDFNavigator();
            if( !dict.getKey( "Type", valueNav ) )
                return false;
            
            return true;
        }

        public bool removeType()
        {
            return true;
        }

        /// <summary>
        /// Stores the string as given under Type; getDefaultType shows the slash-prefixed form of a
        /// PDF name, "/Font".
        /// </summary>
        public void setType(string pObject)
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(mNav);
            dict.setKey("Type", pObject, true);
        }

        /// <summary>
        /// Fixed value that is not read from the dictionary; it can be passed to initialize or
        /// setType.
        /// </summary>
        public string getDefaultType()
        {
            return "/Font";
        }

        /// <summary>
        /// Same pattern as getType, including the required-key error when Subtype is absent and
        /// in-place resolution of a reference.
        /// </summary>
        public string getSubtype()
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(mNav);
            
            PDFNavigator valueNav = new PDFNavigator();
            if( !dict.getKey( "Subtype", valueNav ) )
                throw new Exception("ERR_PDF_REQUIRED_KEY_NOT_FOUND");
            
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

        public bool hasSubtype()
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(mNav);
            
            PDFNavigator valueNav = new PDFNavigator();
            if( !dict.getKey( "Subtype", valueNav ) )
                return false;
            
            return true;
        }

        public bool removeSubtype()
        {
            return true;
        }

        public void setSubtype(string pObject)
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(mNav);
            dict.setKey("Subtype", pObject, true);
        }

        /// <summary>
        /// Fixed value, independent of what Subtype currently holds in the dictionary.
        /// </summary>
        public string getDefaultSubtype()
        {
            return "/TrueType";
        }

        /// <summary>
        /// Throws the optional-key error when BaseFont is absent; dictionaries built through
        /// initialize have it set from pBaseFont.
        /// </summary>
        public string getBaseFont()
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(mNav);
            
            PDFNavigator valueNav = new PDFNavigator();
            if( !dict.getKey( "BaseFont", valueNav ) )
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

        public bool hasBaseFont()
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(mNav);
            
            PDFNavigator valueNav = new PDFNavigator();
            if( !dict.getKey( "BaseFont", valueNav ) )
                return false;
            
            return true;
        }

        public bool removeBaseFont()
        {
            return true;
        }

        /// <summary>
        /// Called by initialize as the last of its three key writes.
        /// </summary>
        public void setBaseFont(string pObject)
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(mNav);
            dict.setKey("BaseFont", pObject, true);
        }

        /// <summary>
        /// Returns the integer after any reference is resolved in place, so "9 0 R" yields the
        /// number stored in object 9. Throws when FirstChar is absent; check hasFirstChar first.
        /// </summary>
        public Int32 getFirstChar()
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(mNav);
            
            PDFNavigator valueNav = new PDFNavigator();
            if( !dict.getKey( "FirstChar", valueNav ) )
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

        public bool hasFirstChar()
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(mNav);
            
            PDFNavigator valueNav = new PDFNavigator();
            if( !dict.getKey( "FirstChar", valueNav ) )
                return false;
            
            return true;
        }

        public bool removeFirstChar()
        {
            return true;
        }

        /// <summary>
        /// Stores pObject under FirstChar with setKey; getFirstChar reads it back whether it is
        /// held directly or behind a reference.
        /// </summary>
        public void setFirstChar(int pObject)
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(mNav);
            dict.setKey("FirstChar", pObject, true);
        }

        /// <summary>
        /// Same as getFirstChar but for LastChar; neither getter compares the two values.
        /// </summary>
        public Int32 getLastChar()
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(mNav);
            
            PDFNavigator valueNav = new PDFNavigator();
            if( !dict.getKey( "LastChar", valueNav ) )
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

        public bool hasLastChar()
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(mNav);
            
            PDFNavigator valueNav = new PDFNavigator();
            if( !dict.getKey( "LastChar", valueNav ) )
                return false;
            
            return true;
        }

        public bool removeLastChar()
        {
            return true;
        }

        /// <summary>
        /// Stores pObject under LastChar; nothing here checks it against FirstChar or Widths.
        /// </summary>
        public void setLastChar(int pObject)
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(mNav);
            dict.setKey("LastChar", pObject, true);
        }

        /// <summary>
        /// Returns the value through asString after any reference is resolved; throws the
        /// optional-key error when Encoding is absent.
        /// </summary>
        public string getEncoding()
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(mNav);
            
            PDFNavigator valueNav = new PDFNavigator();
            if( !dict.getKey( "Encoding", valueNav ) )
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

        public bool hasEncoding()
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(mNav);
            
            PDFNavigator valueNav = new PDFNavigator();
            if( !dict.getKey( "Encoding", valueNav ) )
                return false;
            
            return true;
        }

        public bool removeEncoding()
        {
            return true;
        }

        /// <summary>
        /// Stores the string as given under Encoding.
        /// </summary>
        public void setEncoding(string pObject)
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(mNav);
            dict.setKey("Encoding", pObject, true);
        }

        /// <summary>
        /// Same read path as getEncoding, applied to the Name key.
        /// </summary>
        public string getName()
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(mNav);
            
            PDFNavigator valueNav = new PDFNavigator();
            if( !dict.getKey( "Name", valueNav ) )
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

        public bool hasName()
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(mNav);
            
            PDFNavigator valueNav = new PDFNavigator();
            if( !dict.getKey( "Name", valueNav ) )
                return false;
            
            return true;
        }

        public bool removeName()
        {
            return true;
        }

        public void setName(string pObject)
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(mNav);
            dict.setKey("Name", pObject, true);
        }

        /// <summary>
        /// Throws ERR_PDF_KEY_NOT_FOUND when Widths is absent. A reference is resolved into a new
        /// resultNav and moved past its header before being wrapped; a direct array is wrapped at
        /// the position where getKey left valueNav.
        /// </summary>
        public NAPFontDictionaryWidths getWidths()
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(mNav);
            
            PDFNavigator valueNav = new PDFNavigator();
            if( !dict.getKey( "Widths", valueNav ) )
                throw new Exception("ERR_PDF_KEY_NOT_FOUND");
            
            if( valueNav.getType() == PDFObjectType.ePDFIndirectReference )
            {
                PDFIndirectReference val = new PDFIndirectReference();
                val.initialize(valueNav);
                
                // A separate navigator holds the resolved object so that the wrapper is built on
                // it while valueNav still holds the reference.
                PDFNavigator resultNav = new PDFNavigator();
                if( !val.resolve( resultNav ) )
                    throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                resultNav.advanceObjHeader();
                return new NAPFontDictionaryWidths(resultNav);
            }
            return new NAPFontDictionaryWidths(valueNav);
        }

        public bool hasWidths()
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(mNav);
            
            PDFNavigator valueNav = new PDFNavigator();
            if( !dict.getKey( "Widths", valueNav ) )
                return false;
            
            return true;
        }

        /// <summary>
        /// Allocates a new object in mNav.mTable and records it under Widths with generation 0;
        /// object 15 gives "15 0 R". The returned wrapper sits on the new object so the caller can
        /// fill it in.
        /// </summary>
        public NAPFontDictionaryWidths createWidths()
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(mNav);
            
            PDFNavigator resultNav = new PDFNavigator();
            mNav.mTable.createObject(resultNav);
            string refValue = resultNav.mObjectIdentifier.ToString() + " 0 R";
            dict.createKey("Widths", refValue);
            return new NAPFontDictionaryWidths(resultNav);
        }

        /// <summary>
        /// Uses the wrapper's own generation number, so object 15 with generation 2 yields "15 2
        /// R"; pObject must already be on an object that has an identifier.
        /// </summary>
        public void setWidths(NAPFontDictionaryWidths pObject)
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(mNav);
            string refValue = pObject.mNav.mObjectIdentifier.ToString() + 
                " " + pObject.mNav.mGenerationNumber.ToString() + " R";
            dict.setKey("Widths", refValue, true);
        }

        /// <summary>
        /// Produces the same reference text as setWidths, but adds it with createKey instead of
        /// setKey.
        /// </summary>
        public void createWidths(NAPFontDictionaryWidths pObject)
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(mNav);
            string refValue = pObject.mNav.mObjectIdentifier.ToString() + 
                " " + pObject.mNav.mGenerationNumber.ToString() + " R";
            dict.createKey("Widths", refValue);
        }

        public bool deleteWidths()
        {
            return false;
        }

        /// <summary>
        /// Same resolution as getWidths: a reference is followed into a fresh navigator, while a
        /// direct dictionary is wrapped where it lies.
        /// </summary>
        public NAPFontDescriptor getFontDescriptor()
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(mNav);
            
            PDFNavigator valueNav = new PDFNavigator();
            if( !dict.getKey( "FontDescriptor", valueNav ) )
                throw new Exception("ERR_PDF_KEY_NOT_FOUND");
            
            if( valueNav.getType() == PDFObjectType.ePDFIndirectReference )
            {
                PDFIndirectReference val = new PDFIndirectReference();
                val.initialize(valueNav);
                
                PDFNavigator resultNav = new PDFNavigator();
                if( !val.resolve( resultNav ) )
                    throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                resultNav.advanceObjHeader();
                return new NAPFontDescriptor(resultNav);
            }
            return new NAPFontDescriptor(valueNav);
        }

        public bool hasFontDescriptor()
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(mNav);
            
            PDFNavigator valueNav = new PDFNavigator();
            if( !dict.getKey( "FontDescriptor", valueNav ) )
                return false;
            
            return true;
        }

        /// <summary>
        /// Allocates a new object and links it under FontDescriptor as "id 0 R", then returns a
        /// wrapper on that object.
        /// </summary>
        public NAPFontDescriptor createFontDescriptor()
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(mNav);
            
            PDFNavigator resultNav = new PDFNavigator();
            mNav.mTable.createObject(resultNav);
            string refValue = resultNav.mObjectIdentifier.ToString() + " 0 R";
            dict.createKey("FontDescriptor", refValue);
            return new NAPFontDescriptor(resultNav);
        }

        /// <summary>
        /// The reference text uses pObject's identifier and generation, e.g. "20 1 R" for object 20
        /// with generation 1.
        /// </summary>
        public void setFontDescriptor(NAPFontDescriptor pObject)
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(mNav);
            string refValue = pObject.mNav.mObjectIdentifier.ToString() + 
                " " + pObject.mNav.mGenerationNumber.ToString() + " R";
            dict.setKey("FontDescriptor", refValue, true);
        }

        public void createFontDescriptor(NAPFontDescriptor pObject)
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(mNav);
            string refValue = pObject.mNav.mObjectIdentifier.ToString() + 
                " " + pObject.mNav.mGenerationNumber.ToString() + " R";
            dict.createKey("FontDescriptor", refValue);
        }

        public bool deleteFontDescriptor()
        {
            return false;
        }

        /// <summary>
        /// Throws ERR_PDF_KEY_NOT_FOUND when DescendantFonts is absent; a reference is resolved
        /// into its own navigator before the array wrapper is built.
        /// </summary>
        public NAPDescendantFontsArray getDescendantFonts()
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(mNav);
            
            PDFNavigator valueNav = new PDFNavigator();
            if( !dict.getKey( "DescendantFonts", valueNav ) )
                throw new Exception("ERR_PDF_KEY_NOT_FOUND");
            
            if( valueNav.getType() == PDFObjectType.ePDFIndirectReference )
            {
                PDFIndirectReference val = new PDFIndirectReference();
                val.initialize(valueNav);
                
                PDFNavigator resultNav = new PDFNavigator();
                if( !val.resolve( resultNav ) )
                    throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                resultNav.advanceObjHeader();
                return new NAPDescendantFontsArray(resultNav);
            }
            return new NAPDescendantFontsArray(valueNav);
        }

        public bool hasDescendantFonts()
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(mNav);
            
            PDFNavigator valueNav = new PDFNavigator();
            if( !dict.getKey( "DescendantFonts", valueNav ) )
                return false;
            
            return true;
        }

        /// <summary>
        /// Adds DescendantFonts as a reference to a newly allocated object with generation 0 and
        /// returns the wrapper on it.
        /// </summary>
        public NAPDescendantFontsArray createDescendantFonts()
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(mNav);
            
            PDFNavigator resultNav = new PDFNavigator();
            mNav.mTable.createObject(resultNav);
            string refValue = resultNav.mObjectIdentifier.ToString() + " 0 R";
            dict.createKey("DescendantFonts", refValue);
            return new NAPDescendantFontsArray(resultNav);
        }

        /// <summary>
        /// Links an existing array object by its identifier and generation using setKey.
        /// </summary>
        public void setDescendantFonts(NAPDescendantFontsArray pObject)
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(mNav);
            string refValue = pObject.mNav.mObjectIdentifier.ToString() + 
                " " + pObject.mNav.mGenerationNumber.ToString() + " R";
            dict.setKey("DescendantFonts", refValue, true);
        }

        public void createDescendantFonts(NAPDescendantFontsArray pObject)
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(mNav);
            string refValue = pObject.mNav.mObjectIdentifier.ToString() + 
                " " + pObject.mNav.mGenerationNumber.ToString() + " R";
            dict.createKey("DescendantFonts", refValue);
        }

        public bool deleteDescendantFonts()
        {
            return false;
        }

        /// <summary>
        /// The returned wrapper sits on the resolved object when ToUnicode is a reference, or on
        /// the value in place otherwise; throws when the key is absent.
        /// </summary>
        public NAPToUnicode getToUnicode()
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(mNav);
            
            PDFNavigator valueNav = new PDFNavigator();
            if( !dict.getKey( "ToUnicode", valueNav ) )
                throw new Exception("ERR_PDF_KEY_NOT_FOUND");
            
            if( valueNav.getType() == PDFObjectType.ePDFIndirectReference )
            {
                PDFIndirectReference val = new PDFIndirectReference();
                val.initialize(valueNav);
                
                PDFNavigator resultNav = new PDFNavigator();
                if( !val.resolve( resultNav ) )
                    throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                resultNav.advanceObjHeader();
                return new NAPToUnicode(resultNav);
            }
            return new NAPToUnicode(valueNav);
        }

        public bool hasToUnicode()
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(mNav);
            
            PDFNavigator valueNav = new PDFNavigator();
            if( !dict.getKey( "ToUnicode", valueNav ) )
                return false;
            
            return true;
        }

        /// <summary>
        /// Allocates a new object, adds ToUnicode as "id 0 R" with createKey and returns a wrapper
        /// on the new object.
        /// </summary>
        public NAPToUnicode createToUnicode()
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(mNav);
            
            PDFNavigator resultNav = new PDFNavigator();
            mNav.mTable.createObject(resultNav);
            string refValue = resultNav.mObjectIdentifier.ToString() + " 0 R";
            dict.createKey("ToUnicode", refValue);
            return new NAPToUnicode(resultNav);
        }

        /// <summary>
        /// Links an existing ToUnicode object by its identifier and generation; object 30 with
        /// generation 0 gives "30 0 R".
        /// </summary>
        public void setToUnicode(NAPToUnicode pObject)
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(mNav);
            string refValue = pObject.mNav.mObjectIdentifier.ToString() + 
                " " + pObject.mNav.mGenerationNumber.ToString() + " R";
            dict.setKey("ToUnicode", refValue, true);
        }

        public void createToUnicode(NAPToUnicode pObject)
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(mNav);
            string refValue = pObject.mNav.mObjectIdentifier.ToString() + 
                " " + pObject.mNav.mGenerationNumber.ToString() + " R";
            dict.createKey("ToUnicode", refValue);
        }

        public bool deleteToUnicode()
        {
            return false;
        }

        /// <summary>
        /// Turns mNav into a dictionary before any key is set, because every setter opens mNav as a
        /// PDFDictionary; then writes Type, Subtype and BaseFont in that order. Passing
        /// getDefaultType() and getDefaultSubtype() stores "/Font" and "/TrueType".
        /// </summary>
        public void initialize(string pType, 
            string pSubtype, 
            string pBaseFont)
        {
            mNav.initializeObject( PDFObjectType.ePDFDictionary );
            
            setType( pType );
            setSubtype( pSubtype );
            setBaseFont( pBaseFont );
        }

    }
}
