/*
 * Lets callers read, test, add and overwrite pattern and shading entries in one PDF dictionary,
 * working only through the shared navigator mNav. Each method wraps mNav in a new PDFDictionary
 * for that call, so nothing is cached between calls. Lookups throw when the key is missing and
 * follow indirect references to the object body. Creation allocates a new object in mNav's table
 * and stores an "N 0 R" reference under the key. The pattern methods and the shading methods are
 * built the same way and differ only in the wrapper type they return.
 */
using NCommon;

namespace PDF {

        /// <summary>
        /// Wraps a PDF dictionary whose keys hold pattern and shading objects, stored directly or
        /// through indirect references.
        /// </summary>
        internal class NAPPattern {
            /// <summary>
            /// Navigator placed on the dictionary itself. Every accessor reads and writes through
            /// it, and its mTable supplies the object table for new objects.
            /// </summary>
            public PDFNavigator mNav;

            /// <summary>
            /// Builds its own navigator and initializes it from pNav, instead of keeping pNav as
            /// the field.
            /// </summary>
            public NAPPattern(PDFNavigator pNav) {
                mNav = new PDFNavigator();
                mNav.initWithNavigator(pNav);
            }
            /// <summary>
            /// Starts from a bare navigator. Calling initialize() then makes that navigator hold a
            /// dictionary.
            /// </summary>
            public NAPPattern() {
                mNav = new PDFNavigator();
            }



            /// <summary>
            /// Throws ERR_PDF_KEY_NOT_FOUND when pKey is absent, and
            /// ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE when a reference value cannot be followed.
            /// So test with hasXObjectPattern first if the key is optional.
            /// </summary>
            public NAPXObjectPattern getXObjectPattern(string pKey) {
                PDFDictionary lPDictionary = new PDFDictionary();
                lPDictionary.initialize(mNav);
                PDFNavigator lQueryData = new PDFNavigator();
                if (!lPDictionary.getKey(pKey, lQueryData)) {
                    throw new System.Exception("ERR_PDF_KEY_NOT_FOUND");
                }
                // An indirect reference is resolved and its object header skipped, so the
                // navigator sits on the object body.
                if (lQueryData.getType() == PDFObjectType.ePDFIndirectReference) {
                    PDFIndirectReference lIndirect = new PDFIndirectReference();
                    lIndirect.initialize(lQueryData);
                    PDFNavigator lBuffer = new PDFNavigator();
                    if (!lIndirect.resolve(lBuffer)) {
                        throw new System.Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                    }
                    lBuffer.advanceObjHeader();
                    return new NAPXObjectPattern(lBuffer);
                }
                // A value that is not an indirect reference is wrapped in place, at its position
                // inside this dictionary.
                return new NAPXObjectPattern(lQueryData);
            }

            /// <summary>
            /// Always writes generation 0, whatever generation the object actually has; setKey
            /// below writes the real generation number.
            /// </summary>
            public void setXObjectPattern(string pKey, NAPXObjectPattern pObject) {

                
                PDFDictionary d = new PDFDictionary();
                d.initialize(mNav);
                string lName = pObject.mNav.mObjectIdentifier.ToString() + " 0 R";

                d.setKey(pKey, lName, true);
            }


            /// <summary>
            /// Checks only that the key exists. It does not check the value's type or whether a
            /// reference resolves, so getXObjectPattern can still throw after this returns true.
            /// </summary>
            public bool hasXObjectPattern(string pKey) {
                PDFDictionary lPDictionary = new PDFDictionary();
                lPDictionary.initialize(mNav);

                PDFNavigator lQueryData = new PDFNavigator();
                if (!lPDictionary.getKey(pKey, lQueryData)) {
                    return false;
                }
                return true;
            }
            public NAPXObjectPattern createXObjectPattern(string pKey) {
                PDFDictionary d = new PDFDictionary();
                d.initialize(mNav);
                //create new xobject form
                PDFNavigator lXF = new PDFNavigator();
                // The new object is allocated in the same object table as this dictionary, and the
                // key points at it as "N 0 R".
                mNav.mTable.createObject(lXF);
                // A freshly created object is referenced with generation 0. For example, new
                // object 7 becomes the string "7 0 R".
                string lXFName = lXF.mObjectIdentifier.ToString() + " 0 R";
                d.createKey(pKey, lXFName);
                // The dictionary holds only the reference. The returned wrapper points at the new
                // object, and that object's contents are filled in through the wrapper.
                return new NAPXObjectPattern(lXF);

            }

            public void setKey(string pKey, NAPXObjectPattern pObject) {
                PDFDictionary d = new PDFDictionary();
                d.initialize(mNav);
                // For example, object 12 with generation 0 is written as "12 0 R".
                string lName = pObject.mNav.mObjectIdentifier.ToString() + " " +
                               pObject.mNav.mGenerationNumber.ToString() + " R";
                //                                                                       cant be replaced by `createKey` because the key could exist already and have a value (0 0 R for example)
                d.setKey(pKey, lName, true);
            }
            /// <summary>
            /// Same reference string as setKey, but written with createKey. Per the note above, it
            /// suits only keys that are not already in the dictionary.
            /// </summary>
            public void createKey(string pKey, NAPXObjectPattern pObject) {
                PDFDictionary d = new PDFDictionary();
                d.initialize(mNav);
                string lName = pObject.mNav.mObjectIdentifier.ToString() + " " +
                               pObject.mNav.mGenerationNumber.ToString() + " R";
                d.createKey(pKey, lName);
            }




            public bool deleteKeyXObjectPattern(string pKey) {
                
                return false;
            }



            /// <summary>
            /// Follows the same lookup steps as getXObjectPattern, with the same two exceptions,
            /// but returns a shading wrapper.
            /// </summary>
            public NAPXObjectShading getXObjectShading(string pKey) {
                
                PDFDictionary lPDictionary = new PDFDictionary();
                lPDictionary.initialize(mNav);
                PDFNavigator lQueryData = new PDFNavigator();
                if (!lPDictionary.getKey(pKey, lQueryData)) {
                    throw new System.Exception("ERR_PDF_KEY_NOT_FOUND");
                }
                if (lQueryData.getType() == PDFObjectType.ePDFIndirectReference) {
                    PDFIndirectReference lIndirect = new PDFIndirectReference();
                    lIndirect.initialize(lQueryData);
                    PDFNavigator lBuffer = new PDFNavigator();
                    if (!lIndirect.resolve(lBuffer)) {
                        throw new System.Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                    }
                   // The object header is skipped here as well, so the shading wrapper starts on
                   // the object body, as on the pattern path.
                   lBuffer.advanceObjHeader();
                    return new NAPXObjectShading(lBuffer);

                }
                return new NAPXObjectShading(lQueryData);
                
            }

            /// <summary>
            /// Like setXObjectPattern, it always writes generation 0 in the reference. The
            /// NAPXObjectShading overload of setKey writes the object's real generation.
            /// </summary>
            public void setXObjectShading(string pKey, NAPXObjectShading pObject) {
                PDFDictionary d = new PDFDictionary();
                d.initialize(mNav);
                string lName = pObject.mNav.mObjectIdentifier.ToString() + " 0 R";

                d.setKey(pKey, lName, true);
            }


            /// <summary>
            /// Presence test only, so a true result does not guarantee that getXObjectShading will
            /// succeed.
            /// </summary>
            public bool hasXObjectShading(string pKey) {
                PDFDictionary lPDictionary = new PDFDictionary();
                lPDictionary.initialize(mNav);

                PDFNavigator lQueryData = new PDFNavigator();
                if (!lPDictionary.getKey(pKey, lQueryData)) {
                    return false;
                }
                return true;
            }
            public NAPXObjectShading createXObjectShading(string pKey) {
                PDFDictionary d = new PDFDictionary();
                d.initialize(mNav);
                //create new xobject form
                PDFNavigator lXF = new PDFNavigator();
                // The new shading object goes into the same object table as this dictionary, so
                // the "N 0 R" written below refers to that table.
                mNav.mTable.createObject(lXF);
                string lXFName = lXF.mObjectIdentifier.ToString() + " 0 R";
                d.createKey(pKey, lXFName);
                return new NAPXObjectShading(lXF);

            }

            /// <summary>
            /// Overwrites any existing value under pKey with "id gen R", using the object's real
            /// generation number.
            /// </summary>
            public void setKey(string pKey, NAPXObjectShading pObject) {
                PDFDictionary d = new PDFDictionary();
                d.initialize(mNav);
                string lName = pObject.mNav.mObjectIdentifier.ToString() + " " +
                               pObject.mNav.mGenerationNumber.ToString() + " R";
                //                                                                       cant be replaced by `createKey` because the key could exist already and have a value (0 0 R for example)
                d.setKey(pKey, lName, true);
            }
            /// <summary>
            /// Adds a new key holding the object's real generation. Use setKey instead if pKey may
            /// already exist.
            /// </summary>
            public void createKey(string pKey, NAPXObjectShading pObject) {
                PDFDictionary d = new PDFDictionary();
                d.initialize(mNav);
                string lName = pObject.mNav.mObjectIdentifier.ToString() + " " +
                               pObject.mNav.mGenerationNumber.ToString() + " R";
                d.createKey(pKey, lName);
            }




            public bool deleteKeyXObjectShading(string pKey) {
                
                return false;
            }
            /// <summary>
            /// Sets the navigator's object type to a dictionary. Every other method opens mNav
            /// through PDFDictionary, so this step belongs after the parameterless constructor.
            /// </summary>
            public void initialize() {
                mNav.initializeObject(PDFObjectType.ePDFDictionary);
            }
        }
}
