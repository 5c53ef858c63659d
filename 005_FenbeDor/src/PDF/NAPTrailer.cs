/*
 * Reads and writes the keys of a PDF trailer dictionary (Size, Prev, Root, Encrypt, Info, ID)
 * through the navigator held in mNav. Each accessor wraps mNav in a fresh PDFDictionary, so
 * nothing is cached and later reads see earlier writes. Getters find the key, follow an indirect
 * reference if the value is one, and either read an integer or wrap the value in the matching NAP
 * type. Create and set methods store an "id gen R" reference string under the key, and the create
 * overloads without arguments first allocate a new object through mNav.mTable. For a new trailer,
 * initialize turns mNav into a dictionary and writes Size and Root before other keys are set.
 */
using System;

namespace PDF {
    class NAPTrailer {
        /// <summary>
        /// Navigator positioned on the trailer dictionary. Every accessor reads or writes through
        /// it, and the create methods use its mTable to allocate new objects.
        /// </summary>
        public PDFNavigator mNav;

    //
    //  CONSTRUCTIONS AND DESTRUCTION
    //

        public NAPTrailer(PDFNavigator pNav) {
            // Builds its own navigator and initializes it from pNav rather than keeping pNav
            // itself.
            this.mNav = new PDFNavigator();    
            this.mNav.initWithNavigator(pNav);
        }

        /// <summary>
        /// Leaves mNav without a dictionary type. initialize gives it one and writes the required
        /// keys.
        /// </summary>
        public NAPTrailer() { 
            this.mNav = new PDFNavigator();
        }

    //
    //  METHODS
    //

        /**
         *  SIZE: (required) count of entries in the cross-reference table
         * 
         */

        // get /Size
        // Size is: a required dictionary key, which value is an integer
        public int getSize() {
            // A new dictionary view over mNav is built per call, so the current trailer contents
            // are always read.
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(this.mNav);

            PDFNavigator nav = new PDFNavigator();
            // On success nav is positioned at the value of Size; false means the key is absent.
            bool found = dict.getKey("Size", nav);
            if (!found) { throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND"); }
            // An indirect value such as "7 0 R" has to be followed to the object it names before
            // the integer can be read.
            if (nav.getType() == PDFObjectType.ePDFIndirectReference) {
                PDFIndirectReference indirect = new PDFIndirectReference();
                indirect.initialize(nav);
                // Resolves into the same navigator, so nav moves from the reference to the target
                // object. getRoot and the other object getters use a separate target instead.
                bool resolved = indirect.resolve(nav);
                if (!resolved) { throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE"); }
                // Steps past the header of the resolved object so asInt32 reads the value itself.
                nav.advanceObjHeader();
            }
            // Reads the integer at nav's position, whether it was stored directly or reached
            // through the reference.
            return nav.asInt32();
        }
        
        // has /Size
        public bool hasSize() {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(this.mNav);

            PDFNavigator nav = new PDFNavigator();
            // Only checks presence. The value is neither read nor resolved, so true does not
            // guarantee getSize will succeed.
            bool found = dict.getKey("Size", nav);
            if (!found) { return false; }
            return true;
        }
        // remove /Size
        public bool removeSize()
        {
            return true;
        }

        // set /Size
        public void setSize(int pObject)
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(this.mNav);
            // Stores the integer as a direct value, not as a reference.
            dict.setKey("Size", pObject, true);
        }

        /**
         *  PREV: (optional) prior offset in file
         * 
         */

        // get /Prev
        // Prev is: an optional dictionary key, which value is an integer
        public int getPrev() {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(this.mNav);

            PDFNavigator nav = new PDFNavigator();
            // Prev is looked up the same way as Size. A missing key throws, so callers that cannot
            // assume it is present should call hasPrev first.
            bool found = dict.getKey("Prev", nav);
            if (!found) { throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND"); }
            if (nav.getType() == PDFObjectType.ePDFIndirectReference) {
                PDFIndirectReference indirect = new PDFIndirectReference();
                indirect.initialize(nav);
                // Resolution failure is reported with its own exception, distinct from a missing
                // key.
                bool resolved = indirect.resolve(nav);
                if (!resolved) { throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE"); }
                nav.advanceObjHeader();
            }
            return nav.asInt32();
        }
        
        // has /Prev
        public bool hasPrev() {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(this.mNav);

            PDFNavigator nav = new PDFNavigator();
            // True only when the key exists. A trailer without Prev gives false here rather than
            // an exception.
            bool found = dict.getKey("Prev", nav);
            if (!found) { return false; }
            return true;
        }
        // remove /Prev
        public bool removePrev()
        {
            return true;
        }

        // set /Prev
        public void setPrev(int pObject)
        {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(this.mNav);
            // Writes the integer directly under Prev.
            dict.setKey("Prev", pObject, true);
        }

        /**
         *  ROOT: (required) catalog dictionary for the doc
         * 
         */

        // get /Root
        // Root is: a required dictionary key, which value is a catalog
        public NAPCatalog getRoot() {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(this.mNav);

            PDFNavigator nav = new PDFNavigator();
            // A missing Root throws, so reading a trailer without a catalog fails here.
            bool found = dict.getKey("Root", nav);
            if (!found) { throw new Exception("ERR_PDF_KEY_NOT_FOUND"); } 
            if (nav.getType() == PDFObjectType.ePDFIndirectReference) {
                PDFIndirectReference indirect = new PDFIndirectReference();
                indirect.initialize(nav);
                // A separate navigator receives the resolved object, so nav keeps pointing at the
                // reference.
                PDFNavigator target = new PDFNavigator();
                bool resolved = indirect.resolve(target);
                if (!resolved) { throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE"); }
                // The catalog is built on the object body after its header, not on the header.
                target.advanceObjHeader();
                return new NAPCatalog(target);
            } 
            // A Root stored inline as a dictionary is wrapped where it stands.
            return new NAPCatalog(nav);
        } 
        // has /Root
        public bool hasRoot() {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(this.mNav);

            PDFNavigator nav = new PDFNavigator();
            bool found = dict.getKey("Root", nav);
            if (!found) { return false; }
            return true;
        }
        // create /Root
        public NAPCatalog createRoot() {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(this.mNav);

            PDFNavigator nav = new PDFNavigator();
            // createObject fills nav with a newly allocated object from the shared table, giving
            // it the identifier used below.
            this.mNav.mTable.createObject(nav);

            // The generation is always written as 0 here. For an identifier of 12 the string is
            // "12 0 R".
            String obj = nav.mObjectIdentifier + " 0 R";
            // Uses createKey rather than setKey, so Root is added as a new key.
            dict.createKey("Root", obj);

            // The returned catalog wraps the new object, and the caller fills it in.
            return new NAPCatalog(nav);        
        }
        // set /Root
        public void setRoot(NAPCatalog pObject ) {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(this.mNav);

            // Uses the catalog's own generation. Identifier 5 with generation 2 gives "5 2 R".
            String obj = pObject.mNav.mObjectIdentifier + " " + pObject.mNav.mGenerationNumber + " R";
            // Writes through setKey, the call also used for Size and Prev.
            dict.setKey("Root", obj, true);
        }
        // create /Root with pObject
        public void createRoot(NAPCatalog pObject ) {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(this.mNav);

            String obj = pObject.mNav.mObjectIdentifier + " " + pObject.mNav.mGenerationNumber + " R";
            // Same reference string as setRoot, written with createKey instead of setKey.
            dict.createKey("Root", obj);
        }
        // delete /Root
        public bool deleteRoot() {
            return false;
        }
        /**
         *  ENCRYPT: (optional)
         * 
         */

        // get /Encrypt
        // Encrypt is: an optional dictionary key, which value is an encrypt
        public NAPEncrypt getEncrypt() {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(this.mNav);

            PDFNavigator nav = new PDFNavigator();
            // Encrypt follows the Root pattern: a missing key throws, and an indirect value is
            // resolved into a separate navigator.
            bool found = dict.getKey("Encrypt", nav);
            if (!found) { throw new Exception("ERR_PDF_KEY_NOT_FOUND"); } 
            if (nav.getType() == PDFObjectType.ePDFIndirectReference) {
                PDFIndirectReference indirect = new PDFIndirectReference();
                indirect.initialize(nav);
                PDFNavigator target = new PDFNavigator();
                bool resolved = indirect.resolve(target);
                if (!resolved) { throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE"); }
                // Skips the object header so NAPEncrypt starts at the dictionary body.
                target.advanceObjHeader();
                return new NAPEncrypt(target);
            } 
            return new NAPEncrypt(nav);
        } 
        // has /Encrypt
        public bool hasEncrypt() {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(this.mNav);

            PDFNavigator nav = new PDFNavigator();
            bool found = dict.getKey("Encrypt", nav);
            if (!found) { return false; }
            return true;
        }
        // create /Encrypt
        public NAPEncrypt createEncrypt() {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(this.mNav);

            PDFNavigator nav = new PDFNavigator();
            // Allocates the encryption object the same way createRoot allocates the catalog.
            this.mNav.mTable.createObject(nav);

            // Generation 0 is assumed for the new object, as in createRoot.
            String obj = nav.mObjectIdentifier + " 0 R";
            dict.createKey("Encrypt", obj);

            return new NAPEncrypt(nav);        
        }
        // set /Encrypt
        public void setEncrypt(NAPEncrypt pObject ) {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(this.mNav);

            // Builds "id gen R" from the given object's navigator, so the object must already have
            // an identifier and generation.
            String obj = pObject.mNav.mObjectIdentifier + " " + pObject.mNav.mGenerationNumber + " R";
            dict.setKey("Encrypt", obj, true);
        }
        // create /Encrypt with pObject
        public void createEncrypt(NAPEncrypt pObject ) {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(this.mNav);

            String obj = pObject.mNav.mObjectIdentifier + " " + pObject.mNav.mGenerationNumber + " R";
            dict.createKey("Encrypt", obj);
        }
        // delete /Encrypt
        public bool deleteEncrypt() {
            return false;
        }
        /**
         *  INFO: (optional, indirect)
         * 
         */

        // get /Info
        // Info is: an optional dictionary key, which value is an info
        public NAPInfo getInfo() {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(this.mNav);

            PDFNavigator nav = new PDFNavigator();
            // Info uses the same lookup and resolution steps as Root and Encrypt. Absence throws,
            // and hasInfo avoids that.
            bool found = dict.getKey("Info", nav);
            if (!found) { throw new Exception("ERR_PDF_KEY_NOT_FOUND"); } 
            if (nav.getType() == PDFObjectType.ePDFIndirectReference) {
                PDFIndirectReference indirect = new PDFIndirectReference();
                indirect.initialize(nav);
                PDFNavigator target = new PDFNavigator();
                bool resolved = indirect.resolve(target);
                if (!resolved) { throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE"); }
                // Positions the info navigator after the object header before wrapping it.
                target.advanceObjHeader();
                return new NAPInfo(target);
            } 
            return new NAPInfo(nav);
        } 
        // has /Info
        public bool hasInfo() {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(this.mNav);

            PDFNavigator nav = new PDFNavigator();
            bool found = dict.getKey("Info", nav);
            if (!found) { return false; }
            return true;
        }
        // create /Info
        public NAPInfo createInfo() {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(this.mNav);

            PDFNavigator nav = new PDFNavigator();
            // The new info object comes from the same table as the trailer, so its identifier is
            // unique within that table.
            this.mNav.mTable.createObject(nav);

            String obj = nav.mObjectIdentifier + " 0 R";
            dict.createKey("Info", obj);

            return new NAPInfo(nav);        
        }
        // set /Info
        public void setInfo(NAPInfo pObject ) {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(this.mNav);

            // Example: an info object with identifier 3 and generation 0 is stored as "3 0 R".
            String obj = pObject.mNav.mObjectIdentifier + " " + pObject.mNav.mGenerationNumber + " R";
            dict.setKey("Info", obj, true);
        }
        // create /Info with pObject
        public void createInfo(NAPInfo pObject ) {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(this.mNav);

            String obj = pObject.mNav.mObjectIdentifier + " " + pObject.mNav.mGenerationNumber + " R";
            dict.createKey("Info", obj);
        }
        // delete /Info
        public bool deleteInfo() {
            return false;
        }
        /**
         *  ID: (optional, indirect)
         * 
         */

        // get /ID
        // ID is: an optional dictionary key, which value is an file identifier
        public NAPFileIdentifier getID() {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(this.mNav);

            PDFNavigator nav = new PDFNavigator();
            // ID is read like the other object-valued keys. A direct value is wrapped in place,
            // and an indirect one is resolved first.
            bool found = dict.getKey("ID", nav);
            if (!found) { throw new Exception("ERR_PDF_KEY_NOT_FOUND"); } 
            if (nav.getType() == PDFObjectType.ePDFIndirectReference) {
                PDFIndirectReference indirect = new PDFIndirectReference();
                indirect.initialize(nav);
                PDFNavigator target = new PDFNavigator();
                bool resolved = indirect.resolve(target);
                if (!resolved) { throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE"); }
                // Advances past the header of the resolved object before it is wrapped in
                // NAPFileIdentifier.
                target.advanceObjHeader();
                return new NAPFileIdentifier(target);
            } 
            return new NAPFileIdentifier(nav);
        } 
        // has /ID
        public bool hasID() {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(this.mNav);

            PDFNavigator nav = new PDFNavigator();
            bool found = dict.getKey("ID", nav);
            if (!found) { return false; }
            return true;
        }
        // create /ID
        public NAPFileIdentifier createID() {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(this.mNav);

            PDFNavigator nav = new PDFNavigator();
            // Allocates a new object for the identifier and references it with generation 0.
            this.mNav.mTable.createObject(nav);

            String obj = nav.mObjectIdentifier + " 0 R";
            dict.createKey("ID", obj);

            return new NAPFileIdentifier(nav);        
        }
        // set /ID
        public void setID(NAPFileIdentifier pObject ) {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(this.mNav);

            // Reference string for an existing identifier object, written with setKey.
            String obj = pObject.mNav.mObjectIdentifier + " " + pObject.mNav.mGenerationNumber + " R";
            dict.setKey("ID", obj, true);
        }
        // create /ID with pObject
        public void createID(NAPFileIdentifier pObject ) {
            PDFDictionary dict = new PDFDictionary();
            dict.initialize(this.mNav);

            // Same string as setID, added with createKey.
            String obj = pObject.mNav.mObjectIdentifier + " " + pObject.mNav.mGenerationNumber + " R";
            dict.createKey("ID", obj);
        }
        // delete /ID
        public bool deleteID() {
            return false;
        }
    //
    //  WRITING
    //
    public void initialize( int pSize, NAPCatalog pRoot )
    {
        // Must run first. setSize and setRoot each wrap mNav as a dictionary, so mNav needs the
        // dictionary type before either key is written.
        mNav.initializeObject( PDFObjectType.ePDFDictionary);
        // Size is written before Root. Both are written here because the trailer comments mark
        // them as required.
        setSize(pSize);
        // Stores Root as a reference built from pRoot's identifier and generation, so pRoot must
        // already be an allocated object.
        setRoot(pRoot);
    }
    }
}
