/*
 * Reads and writes the entries of one PDF function dictionary through the shared navigator mNav.
 * Every method opens mNav as a fresh PDFDictionary, so nothing is cached between calls.
 * FunctionType and N are read back as Int32 values. Domain, Range, Functions, Bounds, Encode, C0
 * and C1 are returned wrapped in their own NAPFunction types, positioned at the value after any
 * indirect reference is followed. Writers either allocate a new object in mNav.mTable and store a
 * reference to it, or store a reference to an existing wrapper's object, and initialize is what
 * turns a bare wrapper into a dictionary with a FunctionType.
 */
using System;

namespace PDF
{
    /// <summary>
    /// Holds no data besides its navigator, so two wrappers on the same position read and write the
    /// same dictionary.
    /// </summary>
    class NAPFunction
    { // dictionary wrapper
        /// <summary>
        /// Marks where the dictionary sits in the document. Each accessor builds its PDFDictionary
        /// from it, and its mTable is the object table that the parameterless create methods
        /// allocate new objects from.
        /// </summary>
        public PDFNavigator mNav;

        /// <summary>
        /// Makes a new PDFNavigator and starts it from pNav instead of keeping the reference pNav,
        /// so the wrapper works through its own navigator instance.
        /// </summary>
        public NAPFunction(PDFNavigator pNav) { mNav = new PDFNavigator(); mNav.initWithNavigator(pNav); }
        /// <summary>
        /// Leaves mNav unpositioned; call initialize before using the accessors so that mNav points
        /// at a dictionary.
        /// </summary>
        public NAPFunction() { mNav = new PDFNavigator(); }

        /// <summary>
        /// Returns FunctionType as an Int32. A missing key throws rather than yielding a default,
        /// so where the entry may be absent, ask hasFunctionType first.
        /// </summary>
        public int getFunctionType()
        {
            PDFDictionary dict2 = new PDFDictionary();
            dict2.initialize(mNav);

            PDFNavigator objNav2 = new PDFNavigator();
            // An absent key ends the call with ERR_PDF_OPTIONAL_KEY_NOT_FOUND, while the Domain
            // and later getters throw ERR_PDF_KEY_NOT_FOUND, so code that matches on the message
            // must handle both texts.
            if (!dict2.getKey("FunctionType", objNav2))
                throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
            if (objNav2.getType() == PDFObjectType.ePDFIndirectReference)
            { // indirect object really points to the object containing the required value
                PDFIndirectReference objIndRef2 = new PDFIndirectReference();
                objIndRef2.initialize(objNav2);
                // Resolution writes its result back into objNav2 itself, so after this block the
                // same navigator sits on the target object. A value stored as '5 0 R' is therefore
                // read from object 5 instead of from the reference text.
                if (!objIndRef2.resolve(objNav2))
                    throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                objNav2.advanceObjHeader(); // move the objNav forward past 'objNum genNum obj'
            }
            // asInt32 reads at the navigator's current position, which is why a resolved reference
            // must first skip its object header.
            return objNav2.asInt32();
        }
        /// <summary>
        /// Tests only whether the key is present; the value is neither resolved nor checked, so
        /// true here does not ensure that getFunctionType succeeds when a reference cannot be
        /// resolved.
        /// </summary>
        public bool hasFunctionType()
        {
            PDFDictionary dict2 = new PDFDictionary();
            dict2.initialize(mNav);

            PDFNavigator objNav2 = new PDFNavigator();
            if (!dict2.getKey("FunctionType", objNav2))
                return false;
            return true;
        }

        /// <summary>
        /// Reports true and leaves the dictionary as it is, so FunctionType is still present
        /// afterwards.
        /// </summary>
        public bool removeFunctionType()
        {
            return true;
        }

        /// <summary>
        /// Writes the integer directly with setKey and a final argument of true, not as a reference
        /// to a separate object.
        /// </summary>
        public void setFunctionType(int pObject)
        {
            PDFDictionary dict2 = new PDFDictionary();
            dict2.initialize(mNav);

            dict2.setKey("FunctionType", pObject, true);
        }
        /// <summary>
        /// Reads N the same way getFunctionType reads its key: an absent key throws
        /// ERR_PDF_OPTIONAL_KEY_NOT_FOUND, and an indirect value is resolved in place before
        /// asInt32.
        /// </summary>
        public int getN()
        {
            PDFDictionary dict2 = new PDFDictionary();
            dict2.initialize(mNav);

            PDFNavigator objNav2 = new PDFNavigator();
            if (!dict2.getKey("N", objNav2))
                throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
            if (objNav2.getType() == PDFObjectType.ePDFIndirectReference)
            { // indirect object really points to the object containing the required value
                PDFIndirectReference objIndRef2 = new PDFIndirectReference();
                objIndRef2.initialize(objNav2);
                if (!objIndRef2.resolve(objNav2))
                    throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                objNav2.advanceObjHeader(); // move the objNav forward past 'objNum genNum obj'
            }
            return objNav2.asInt32();
        }
        /// <summary>
        /// Presence test for N, with the same limit as hasFunctionType: the value is not resolved.
        /// </summary>
        public bool hasN()
        {
            PDFDictionary dict2 = new PDFDictionary();
            dict2.initialize(mNav);

            PDFNavigator objNav2 = new PDFNavigator();
            if (!dict2.getKey("N", objNav2))
                return false;
            return true;
        }

        /// <summary>
        /// Like removeFunctionType, it reports true without changing the dictionary.
        /// </summary>
        public bool removeN()
        {
            return true;
        }

        /// <summary>
        /// Stores N as a direct integer value, written through setKey like FunctionType.
        /// </summary>
        public void setN(int pObject)
        {
            PDFDictionary dict2 = new PDFDictionary();
            dict2.initialize(mNav);

            dict2.setKey("N", pObject, true);
        }
        /// <summary>
        /// Returns a NAPFunctionDomain positioned at the Domain value. Unlike getFunctionType, it
        /// resolves into a separate navigator objNav3, so the wrapper sits on the referenced object
        /// while objNav2 stays on the reference.
        /// </summary>
        public NAPFunctionDomain getDomain()
        {
            PDFDictionary dict2 = new PDFDictionary();
            dict2.initialize(mNav);

            PDFNavigator objNav2 = new PDFNavigator();
            // An absent Domain throws ERR_PDF_KEY_NOT_FOUND; where the entry may be missing, guard
            // the call with hasDomain.
            if (!dict2.getKey("Domain", objNav2))
                throw new Exception("ERR_PDF_KEY_NOT_FOUND");
            if (objNav2.getType() == PDFObjectType.ePDFIndirectReference)
            { // indirect object really points to the object containing the required value
                PDFIndirectReference indRef = new PDFIndirectReference();
                indRef.initialize(objNav2);
                PDFNavigator objNav3 = new PDFNavigator();
                if (!indRef.resolve(objNav3))
                    throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                objNav3.advanceObjHeader(); // move the objNav forward past 'objNum genNum obj'
                // The wrapper receives a navigator that has already moved past 'objNum genNum
                // obj', so it starts at the value rather than at the object header.
                return new NAPFunctionDomain(objNav3);
            }
            // A direct value needs no resolving, so the wrapper uses the navigator that getKey
            // filled.
            return new NAPFunctionDomain(objNav2);
        }
        /// <summary>
        /// Reports only whether Domain exists, whether it is stored directly or as a reference.
        /// </summary>
        public bool hasDomain()
        {
            PDFDictionary dict2 = new PDFDictionary();
            dict2.initialize(mNav);

            PDFNavigator objNav2 = new PDFNavigator();
            if (!dict2.getKey("Domain", objNav2))
                return false;
            return true;
        }

        /// <summary>
        /// Allocates a new object in mNav.mTable, stores a reference to it under Domain, and
        /// returns a wrapper on that new object for the caller to fill.
        /// </summary>
        public NAPFunctionDomain createDomain()
        {
            PDFDictionary dict2 = new PDFDictionary();
            dict2.initialize(mNav);

            PDFNavigator objNav2 = new PDFNavigator();
            mNav.mTable.createObject(objNav2);
            // The generation is written as a literal 0 rather than read from objNav2, so a new
            // object numbered 7 produces the entry '7 0 R'.
            string val2 = objNav2.mObjectIdentifier.ToString() + " 0 R";
            // Adds the entry with createKey, whereas setDomain writes with setKey and a final
            // argument of true.
            dict2.createKey("Domain", val2);

            return new NAPFunctionDomain(objNav2);
        }
        /// <summary>
        /// Points Domain at an object that already exists, taking both numbers from the wrapper's
        /// navigator. For example, identifier 12 with generation 3 is written as '12 3 R'.
        /// </summary>
        public void setDomain(NAPFunctionDomain pObject)
        {
            PDFDictionary dict2 = new PDFDictionary();
            dict2.initialize(mNav);

            string objNumAndGen2 =
                pObject.mNav.mObjectIdentifier.ToString() + " " +
                pObject.mNav.mGenerationNumber.ToString() + " R";

            dict2.setKey("Domain", objNumAndGen2, true);
        }
        /// <summary>
        /// Builds the same 'id gen R' text as setDomain but adds it with createKey. It allocates
        /// nothing, so pObject must already have an object number.
        /// </summary>
        public void createDomain(NAPFunctionDomain pObject)
        {
            PDFDictionary dict2 = new PDFDictionary();
            dict2.initialize(mNav);

            string objNumAndGen2 =
                pObject.mNav.mObjectIdentifier.ToString() + " " +
                pObject.mNav.mGenerationNumber.ToString() + " R";

            dict2.createKey("Domain", objNumAndGen2);
        }
        /// <summary>
        /// Returns false and leaves Domain in the dictionary.
        /// </summary>
        public bool deleteDomain()
        {
            return false;
        }
        /// <summary>
        /// Same lookup as getDomain for Range: an absent key throws, and a reference is followed
        /// into a separate navigator before a NAPFunctionRange is built on it.
        /// </summary>
        public NAPFunctionRange getRange()
        {
            PDFDictionary dict2 = new PDFDictionary();
            dict2.initialize(mNav);

            PDFNavigator objNav2 = new PDFNavigator();
            if (!dict2.getKey("Range", objNav2))
                throw new Exception("ERR_PDF_KEY_NOT_FOUND");
            if (objNav2.getType() == PDFObjectType.ePDFIndirectReference)
            { // indirect object really points to the object containing the required value
                PDFIndirectReference indRef = new PDFIndirectReference();
                indRef.initialize(objNav2);
                PDFNavigator objNav3 = new PDFNavigator();
                if (!indRef.resolve(objNav3))
                    throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                objNav3.advanceObjHeader(); // move the objNav forward past 'objNum genNum obj'
                return new NAPFunctionRange(objNav3);
            }
            return new NAPFunctionRange(objNav2);
        }
        /// <summary>
        /// Presence test for Range; the value is not resolved.
        /// </summary>
        public bool hasRange()
        {
            PDFDictionary dict2 = new PDFDictionary();
            dict2.initialize(mNav);

            PDFNavigator objNav2 = new PDFNavigator();
            if (!dict2.getKey("Range", objNav2))
                return false;
            return true;
        }

        /// <summary>
        /// Allocates a fresh object for Range, and its reference text again carries generation 0
        /// regardless of the object's own generation.
        /// </summary>
        public NAPFunctionRange createRange()
        {
            PDFDictionary dict2 = new PDFDictionary();
            dict2.initialize(mNav);

            PDFNavigator objNav2 = new PDFNavigator();
            mNav.mTable.createObject(objNav2);
            string val2 = objNav2.mObjectIdentifier.ToString() + " 0 R";
            dict2.createKey("Range", val2);

            return new NAPFunctionRange(objNav2);
        }
        /// <summary>
        /// Stores under Range a reference built from the wrapper's own object and generation
        /// numbers, through setKey.
        /// </summary>
        public void setRange(NAPFunctionRange pObject)
        {
            PDFDictionary dict2 = new PDFDictionary();
            dict2.initialize(mNav);

            string objNumAndGen2 =
                pObject.mNav.mObjectIdentifier.ToString() + " " +
                pObject.mNav.mGenerationNumber.ToString() + " R";

            dict2.setKey("Range", objNumAndGen2, true);
        }
        /// <summary>
        /// Adds the Range reference through createKey, using pObject's numbers; no object is
        /// allocated.
        /// </summary>
        public void createRange(NAPFunctionRange pObject)
        {
            PDFDictionary dict2 = new PDFDictionary();
            dict2.initialize(mNav);

            string objNumAndGen2 =
                pObject.mNav.mObjectIdentifier.ToString() + " " +
                pObject.mNav.mGenerationNumber.ToString() + " R";

            dict2.createKey("Range", objNumAndGen2);
        }
        /// <summary>
        /// Returns false without touching Range.
        /// </summary>
        public bool deleteRange()
        {
            return false;
        }
        /// <summary>
        /// Returns Functions wrapped as NAPFunctionFunctions. It throws ERR_PDF_KEY_NOT_FOUND when
        /// the key is absent and follows a reference into its own navigator, as getDomain does.
        /// </summary>
        public NAPFunctionFunctions getFunctions()
        {
            PDFDictionary dict2 = new PDFDictionary();
            dict2.initialize(mNav);

            PDFNavigator objNav2 = new PDFNavigator();
            if (!dict2.getKey("Functions", objNav2))
                throw new Exception("ERR_PDF_KEY_NOT_FOUND");
            if (objNav2.getType() == PDFObjectType.ePDFIndirectReference)
            { // indirect object really points to the object containing the required value
                PDFIndirectReference indRef = new PDFIndirectReference();
                indRef.initialize(objNav2);
                PDFNavigator objNav3 = new PDFNavigator();
                if (!indRef.resolve(objNav3))
                    throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                objNav3.advanceObjHeader(); // move the objNav forward past 'objNum genNum obj'
                return new NAPFunctionFunctions(objNav3);
            }
            return new NAPFunctionFunctions(objNav2);
        }
        /// <summary>
        /// Presence test for Functions only.
        /// </summary>
        public bool hasFunctions()
        {
            PDFDictionary dict2 = new PDFDictionary();
            dict2.initialize(mNav);

            PDFNavigator objNav2 = new PDFNavigator();
            if (!dict2.getKey("Functions", objNav2))
                return false;
            return true;
        }

        /// <summary>
        /// Creates a new table object, links it under Functions as 'n 0 R', and hands back a
        /// wrapper on it.
        /// </summary>
        public NAPFunctionFunctions createFunctions()
        {
            PDFDictionary dict2 = new PDFDictionary();
            dict2.initialize(mNav);

            PDFNavigator objNav2 = new PDFNavigator();
            mNav.mTable.createObject(objNav2);
            string val2 = objNav2.mObjectIdentifier.ToString() + " 0 R";
            dict2.createKey("Functions", val2);

            return new NAPFunctionFunctions(objNav2);
        }
        /// <summary>
        /// Replaces or adds Functions through setKey, using pObject's identifier and generation,
        /// for example '9 1 R' for object 9 with generation 1.
        /// </summary>
        public void setFunctions(NAPFunctionFunctions pObject)
        {
            PDFDictionary dict2 = new PDFDictionary();
            dict2.initialize(mNav);

            string objNumAndGen2 =
                pObject.mNav.mObjectIdentifier.ToString() + " " +
                pObject.mNav.mGenerationNumber.ToString() + " R";

            dict2.setKey("Functions", objNumAndGen2, true);
        }
        /// <summary>
        /// Adds Functions through createKey from pObject's numbers without allocating anything.
        /// </summary>
        public void createFunctions(NAPFunctionFunctions pObject)
        {
            PDFDictionary dict2 = new PDFDictionary();
            dict2.initialize(mNav);

            string objNumAndGen2 =
                pObject.mNav.mObjectIdentifier.ToString() + " " +
                pObject.mNav.mGenerationNumber.ToString() + " R";

            dict2.createKey("Functions", objNumAndGen2);
        }
        /// <summary>
        /// Returns false and removes nothing.
        /// </summary>
        public bool deleteFunctions()
        {
            return false;
        }
        /// <summary>
        /// Returns Bounds wrapped as NAPFunctionBounds, after skipping the object header when the
        /// entry is a reference.
        /// </summary>
        public NAPFunctionBounds getBounds()
        {
            PDFDictionary dict2 = new PDFDictionary();
            dict2.initialize(mNav);

            PDFNavigator objNav2 = new PDFNavigator();
            if (!dict2.getKey("Bounds", objNav2))
                throw new Exception("ERR_PDF_KEY_NOT_FOUND");
            if (objNav2.getType() == PDFObjectType.ePDFIndirectReference)
            { // indirect object really points to the object containing the required value
                PDFIndirectReference indRef = new PDFIndirectReference();
                indRef.initialize(objNav2);
                PDFNavigator objNav3 = new PDFNavigator();
                if (!indRef.resolve(objNav3))
                    throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                objNav3.advanceObjHeader(); // move the objNav forward past 'objNum genNum obj'
                return new NAPFunctionBounds(objNav3);
            }
            return new NAPFunctionBounds(objNav2);
        }
        /// <summary>
        /// Presence test for Bounds.
        /// </summary>
        public bool hasBounds()
        {
            PDFDictionary dict2 = new PDFDictionary();
            dict2.initialize(mNav);

            PDFNavigator objNav2 = new PDFNavigator();
            if (!dict2.getKey("Bounds", objNav2))
                return false;
            return true;
        }

        /// <summary>
        /// Allocates the Bounds object and records it with generation 0, like the other
        /// parameterless create methods.
        /// </summary>
        public NAPFunctionBounds createBounds()
        {
            PDFDictionary dict2 = new PDFDictionary();
            dict2.initialize(mNav);

            PDFNavigator objNav2 = new PDFNavigator();
            mNav.mTable.createObject(objNav2);
            string val2 = objNav2.mObjectIdentifier.ToString() + " 0 R";
            dict2.createKey("Bounds", val2);

            return new NAPFunctionBounds(objNav2);
        }
        /// <summary>
        /// Writes the Bounds reference from pObject's navigator numbers through setKey.
        /// </summary>
        public void setBounds(NAPFunctionBounds pObject)
        {
            PDFDictionary dict2 = new PDFDictionary();
            dict2.initialize(mNav);

            string objNumAndGen2 =
                pObject.mNav.mObjectIdentifier.ToString() + " " +
                pObject.mNav.mGenerationNumber.ToString() + " R";

            dict2.setKey("Bounds", objNumAndGen2, true);
        }
        /// <summary>
        /// Adds the Bounds reference with createKey from pObject's numbers.
        /// </summary>
        public void createBounds(NAPFunctionBounds pObject)
        {
            PDFDictionary dict2 = new PDFDictionary();
            dict2.initialize(mNav);

            string objNumAndGen2 =
                pObject.mNav.mObjectIdentifier.ToString() + " " +
                pObject.mNav.mGenerationNumber.ToString() + " R";

            dict2.createKey("Bounds", objNumAndGen2);
        }
        /// <summary>
        /// Returns false and leaves Bounds in place.
        /// </summary>
        public bool deleteBounds()
        {
            return false;
        }
        /// <summary>
        /// Returns Encode wrapped as NAPFunctionEncode, throwing when the key is absent or when a
        /// reference cannot be resolved.
        /// </summary>
        public NAPFunctionEncode getEncode()
        {
            PDFDictionary dict2 = new PDFDictionary();
            dict2.initialize(mNav);

            PDFNavigator objNav2 = new PDFNavigator();
            if (!dict2.getKey("Encode", objNav2))
                throw new Exception("ERR_PDF_KEY_NOT_FOUND");
            if (objNav2.getType() == PDFObjectType.ePDFIndirectReference)
            { // indirect object really points to the object containing the required value
                PDFIndirectReference indRef = new PDFIndirectReference();
                indRef.initialize(objNav2);
                PDFNavigator objNav3 = new PDFNavigator();
                if (!indRef.resolve(objNav3))
                    throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                objNav3.advanceObjHeader(); // move the objNav forward past 'objNum genNum obj'
                return new NAPFunctionEncode(objNav3);
            }
            return new NAPFunctionEncode(objNav2);
        }
        /// <summary>
        /// Presence test for Encode.
        /// </summary>
        public bool hasEncode()
        {
            PDFDictionary dict2 = new PDFDictionary();
            dict2.initialize(mNav);

            PDFNavigator objNav2 = new PDFNavigator();
            if (!dict2.getKey("Encode", objNav2))
                return false;
            return true;
        }

        /// <summary>
        /// Makes a new object for Encode and stores its reference with generation 0.
        /// </summary>
        public NAPFunctionEncode createEncode()
        {
            PDFDictionary dict2 = new PDFDictionary();
            dict2.initialize(mNav);

            PDFNavigator objNav2 = new PDFNavigator();
            mNav.mTable.createObject(objNav2);
            string val2 = objNav2.mObjectIdentifier.ToString() + " 0 R";
            dict2.createKey("Encode", val2);

            return new NAPFunctionEncode(objNav2);
        }
        /// <summary>
        /// Writes the Encode reference from pObject's identifier and generation through setKey.
        /// </summary>
        public void setEncode(NAPFunctionEncode pObject)
        {
            PDFDictionary dict2 = new PDFDictionary();
            dict2.initialize(mNav);

            string objNumAndGen2 =
                pObject.mNav.mObjectIdentifier.ToString() + " " +
                pObject.mNav.mGenerationNumber.ToString() + " R";

            dict2.setKey("Encode", objNumAndGen2, true);
        }
        /// <summary>
        /// Adds the Encode reference through createKey; pObject must already have its numbers.
        /// </summary>
        public void createEncode(NAPFunctionEncode pObject)
        {
            PDFDictionary dict2 = new PDFDictionary();
            dict2.initialize(mNav);

            string objNumAndGen2 =
                pObject.mNav.mObjectIdentifier.ToString() + " " +
                pObject.mNav.mGenerationNumber.ToString() + " R";

            dict2.createKey("Encode", objNumAndGen2);
        }
        /// <summary>
        /// Returns false and removes nothing.
        /// </summary>
        public bool deleteEncode()
        {
            return false;
        }
        /// <summary>
        /// Returns C0 wrapped as NAPFunctionC0, using the same resolve-then-skip-header path as the
        /// other wrapper getters.
        /// </summary>
        public NAPFunctionC0 getC0()
        {
            PDFDictionary dict2 = new PDFDictionary();
            dict2.initialize(mNav);

            PDFNavigator objNav2 = new PDFNavigator();
            if (!dict2.getKey("C0", objNav2))
                throw new Exception("ERR_PDF_KEY_NOT_FOUND");
            if (objNav2.getType() == PDFObjectType.ePDFIndirectReference)
            { // indirect object really points to the object containing the required value
                PDFIndirectReference indRef = new PDFIndirectReference();
                indRef.initialize(objNav2);
                PDFNavigator objNav3 = new PDFNavigator();
                if (!indRef.resolve(objNav3))
                    throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                objNav3.advanceObjHeader(); // move the objNav forward past 'objNum genNum obj'
                return new NAPFunctionC0(objNav3);
            }
            return new NAPFunctionC0(objNav2);
        }
        /// <summary>
        /// Presence test for C0.
        /// </summary>
        public bool hasC0()
        {
            PDFDictionary dict2 = new PDFDictionary();
            dict2.initialize(mNav);

            PDFNavigator objNav2 = new PDFNavigator();
            if (!dict2.getKey("C0", objNav2))
                return false;
            return true;
        }

        /// <summary>
        /// Allocates the C0 object in mNav.mTable and links it as 'n 0 R'.
        /// </summary>
        public NAPFunctionC0 createC0()
        {
            PDFDictionary dict2 = new PDFDictionary();
            dict2.initialize(mNav);

            PDFNavigator objNav2 = new PDFNavigator();
            mNav.mTable.createObject(objNav2);
            string val2 = objNav2.mObjectIdentifier.ToString() + " 0 R";
            dict2.createKey("C0", val2);

            return new NAPFunctionC0(objNav2);
        }
        /// <summary>
        /// Writes the C0 reference from pObject's identifier and generation through setKey.
        /// </summary>
        public void setC0(NAPFunctionC0 pObject)
        {
            PDFDictionary dict2 = new PDFDictionary();
            dict2.initialize(mNav);

            string objNumAndGen2 =
                pObject.mNav.mObjectIdentifier.ToString() + " " +
                pObject.mNav.mGenerationNumber.ToString() + " R";

            dict2.setKey("C0", objNumAndGen2, true);
        }
        /// <summary>
        /// Adds the C0 reference with createKey from pObject's numbers.
        /// </summary>
        public void createC0(NAPFunctionC0 pObject)
        {
            PDFDictionary dict2 = new PDFDictionary();
            dict2.initialize(mNav);

            string objNumAndGen2 =
                pObject.mNav.mObjectIdentifier.ToString() + " " +
                pObject.mNav.mGenerationNumber.ToString() + " R";

            dict2.createKey("C0", objNumAndGen2);
        }
        /// <summary>
        /// Returns false and leaves C0 in the dictionary.
        /// </summary>
        public bool deleteC0()
        {
            return false;
        }
        /// <summary>
        /// Returns C1 wrapped as NAPFunctionC1, throwing ERR_PDF_KEY_NOT_FOUND when the key is
        /// absent.
        /// </summary>
        public NAPFunctionC1 getC1()
        {
            PDFDictionary dict2 = new PDFDictionary();
            dict2.initialize(mNav);

            PDFNavigator objNav2 = new PDFNavigator();
            if (!dict2.getKey("C1", objNav2))
                throw new Exception("ERR_PDF_KEY_NOT_FOUND");
            if (objNav2.getType() == PDFObjectType.ePDFIndirectReference)
            { // indirect object really points to the object containing the required value
                PDFIndirectReference indRef = new PDFIndirectReference();
                indRef.initialize(objNav2);
                PDFNavigator objNav3 = new PDFNavigator();
                if (!indRef.resolve(objNav3))
                    throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                objNav3.advanceObjHeader(); // move the objNav forward past 'objNum genNum obj'
                return new NAPFunctionC1(objNav3);
            }
            return new NAPFunctionC1(objNav2);
        }
        /// <summary>
        /// Presence test for C1.
        /// </summary>
        public bool hasC1()
        {
            PDFDictionary dict2 = new PDFDictionary();
            dict2.initialize(mNav);

            PDFNavigator objNav2 = new PDFNavigator();
            if (!dict2.getKey("C1", objNav2))
                return false;
            return true;
        }

        /// <summary>
        /// Allocates the C1 object and stores its reference with generation 0.
        /// </summary>
        public NAPFunctionC1 createC1()
        {
            PDFDictionary dict2 = new PDFDictionary();
            dict2.initialize(mNav);

            PDFNavigator objNav2 = new PDFNavigator();
            mNav.mTable.createObject(objNav2);
            string val2 = objNav2.mObjectIdentifier.ToString() + " 0 R";
            dict2.createKey("C1", val2);

            return new NAPFunctionC1(objNav2);
        }
        /// <summary>
        /// Writes the C1 reference from pObject's navigator numbers through setKey.
        /// </summary>
        public void setC1(NAPFunctionC1 pObject)
        {
            PDFDictionary dict2 = new PDFDictionary();
            dict2.initialize(mNav);

            string objNumAndGen2 =
                pObject.mNav.mObjectIdentifier.ToString() + " " +
                pObject.mNav.mGenerationNumber.ToString() + " R";

            dict2.setKey("C1", objNumAndGen2, true);
        }
        /// <summary>
        /// Adds the C1 reference through createKey; no object is allocated.
        /// </summary>
        public void createC1(NAPFunctionC1 pObject)
        {
            PDFDictionary dict2 = new PDFDictionary();
            dict2.initialize(mNav);

            string objNumAndGen2 =
                pObject.mNav.mObjectIdentifier.ToString() + " " +
                pObject.mNav.mGenerationNumber.ToString() + " R";

            dict2.createKey("C1", objNumAndGen2);
        }
        /// <summary>
        /// Returns false and removes nothing.
        /// </summary>
        public bool deleteC1()
        {
            return false;
        }
        /// <summary>
        /// Makes mNav a dictionary object first and only then writes FunctionType, because
        /// setFunctionType opens mNav as a PDFDictionary to write into. For example, initialize(2)
        /// gives a dictionary whose FunctionType reads back as 2.
        /// </summary>
        public void initialize(int pFunctionType)
        {
            mNav.initializeObject(PDFObjectType.ePDFDictionary);
            setFunctionType(pFunctionType);
        }
    }
}
