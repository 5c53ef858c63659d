using System;
namespace PDF
{
/// <summary>
/// Wraps a soft-mask dictionary reached through mNav. Each accessor builds a fresh PDFDictionary
/// on mNav, so no key lookup is kept between calls.
/// </summary>
internal class NAPGraphicsStateParameterSMask
{
    public PDFNavigator mNav; // access to the deepest level class (or structure)
    /// <summary>
    /// mNav is a separate PDFNavigator object initialized from pNav, so it does not alias the
    /// pNav instance.
    /// </summary>
    public NAPGraphicsStateParameterSMask(PDFNavigator pNav)
    {
        mNav = new PDFNavigator();
        mNav.initWithNavigator(pNav);
    }
    /// <summary>
    /// mNav is only constructed here. initialize() turns it into an empty dictionary before any key
    /// is set.
    /// </summary>
    public NAPGraphicsStateParameterSMask() { mNav = new PDFNavigator(); }
    /// <summary>
    /// A missing Type key is not an error: the default "/Mask" is returned, whereas getS and getG
    /// throw when their key is absent.
    /// </summary>
    public string getType() {
        // Type must be a /Mask (and may be an indirect reference)
        PDFDictionary lDictionary = new PDFDictionary();
        lDictionary.initialize(mNav);

        // FIRST, we need to check whether KEY "Type" exists and get a Navigator to its Object
        PDFNavigator lObject = new PDFNavigator();
        // Attempted to retrieve the Object of the Key (to check the key's type)
        if(lDictionary.getKey("Type", lObject) == false) return getDefaultType();

        // SECOND, we need to check whether the Object is an indirect ref and resolve it (if it is)
        if(lObject.getType() == PDFObjectType.ePDFIndirectReference) // handle indirect refs
        {
            // The reference is resolved into lObject itself, so after this block lObject points at
            // the target object instead of the reference.
            PDFIndirectReference lR = new PDFIndirectReference();
            lR.initialize(lObject); // initialize using the indirect reference navigator
            if(lR.resolve(lObject) == false) // resolve using an object navigator
                throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
            // Without skipping the object header, asString would read the header instead of the
            // value.
            lObject.advanceObjHeader(); // move cursor to the actual Object
        }

        // ...now that we have the correct object, let's assume it is a String
        return lObject.asString(); // Name Object
    }
    /// <summary>
    /// hasType, hasS and hasG only test presence. An indirect reference counts as present even if
    /// it would not resolve.
    /// </summary>
    public bool hasType()
    {
        // Check whether the PDF Document contains this Optional value
        PDFDictionary lDictionary = new PDFDictionary();
        lDictionary.initialize(mNav);
        PDFNavigator lObject = new PDFNavigator();
        return lDictionary.getKey("Type", lObject);
    }
    public bool removeType() {
        return true;
    }
    /// <summary>
    /// The value is stored as given text; the getters' default "/Mask" shows that names carry their
    /// leading slash.
    /// </summary>
    public void setType(string pObject)
    {
        PDFDictionary lDictionary = new PDFDictionary();
        lDictionary.initialize(mNav);

        // Create KeyValue with the Object
        lDictionary.setKey("Type", pObject, true);
    }
    public string getDefaultType() { return "/Mask"; }
    /// <summary>
    /// Unlike getType, an absent S throws instead of falling back to a default.
    /// </summary>
    public string getS() {
        // S may be an indirect reference
        PDFDictionary lDictionary = new PDFDictionary();
        lDictionary.initialize(mNav);

        // FIRST, we need to check whether KEY "S" exists and get a Navigator to its Object
        PDFNavigator lObject = new PDFNavigator();
        // Attempted to retrieve the Object of the Key (to check the key's type)
        if(lDictionary.getKey("S", lObject) == false) throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");

        // SECOND, we need to check whether the Object is an indirect ref and resolve it (if it is)
        if(lObject.getType() == PDFObjectType.ePDFIndirectReference) // handle indirect refs
        {
            PDFIndirectReference lR = new PDFIndirectReference();
            lR.initialize(lObject); // initialize using the indirect reference navigator
            if(lR.resolve(lObject) == false) // resolve using an object navigator
                throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
            lObject.advanceObjHeader(); // move cursor to the actual Object
        }

        // ...now that we have the correct object, let's assume it is a String
        return lObject.asString(); // Name Object
    }
    public bool hasS()
    {
        // Check whether the PDF Document contains this Optional value
        PDFDictionary lDictionary = new PDFDictionary();
        lDictionary.initialize(mNav);
        PDFNavigator lObject = new PDFNavigator();
        return lDictionary.getKey("S", lObject);
    }
    public bool removeS() {
        return true;
    }
    public void setS(string pObject)
    {
        PDFDictionary lDictionary = new PDFDictionary();
        lDictionary.initialize(mNav);

        // Create KeyValue with the Object
        lDictionary.setKey("S", pObject, true);
    }
    /// <summary>
    /// A direct value is wrapped as is. An indirect one is resolved into a separate navigator lOut,
    /// and lOut is wrapped instead.
    /// </summary>
    public NAPXObjectForm getG() {
        // G may be an indirect reference
        PDFDictionary lDictionary = new PDFDictionary();
        lDictionary.initialize(mNav);

        // FIRST, we need to check whether KEY "G" exists and get a Navigator to its Object
        PDFNavigator lObject = new PDFNavigator();
        // Attempted to retrieve the Object of the Key (to check the key's type)
        if(lDictionary.getKey("G", lObject) == false) throw new Exception("ERR_PDF_KEY_NOT_FOUND");

        // SECOND, we need to check whether the Object is an indirect ref and resolve it (if it is)
        if(lObject.getType() == PDFObjectType.ePDFIndirectReference) // handle indirect refs
        {
            PDFIndirectReference lR = new PDFIndirectReference();
            lR.initialize(lObject); // initialize using the indirect reference navigator
            PDFNavigator lOut = new PDFNavigator();
            if(lR.resolve(lOut) == false) // resolve using an object navigator
                throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
            lOut.advanceObjHeader(); // move cursor to the actual Object
            return new NAPXObjectForm(lOut);
        }

        // ...now that we have the correct object, let's assume it is a Type object
        return new NAPXObjectForm(lObject);
    }
    public bool hasG()
    {
        // Check whether the PDF Document contains this Required value
        PDFDictionary lDictionary = new PDFDictionary();
        lDictionary.initialize(mNav);
        PDFNavigator lItem = new PDFNavigator();
        return lDictionary.getKey("G", lItem); // true if Key exists
    }
    /// <summary>
    /// Adds a new object to mNav's xref table and points G at it. The reference is always written
    /// with generation 0.
    /// </summary>
    public NAPXObjectForm createG() {
        // Create PDF Object first, then create the required Key
        PDFDictionary lDictionary = new PDFDictionary();
        lDictionary.initialize(mNav);
        PDFNavigator lObject = new PDFNavigator();
        mNav.mTable.createObject(lObject); // create a new PDF Object
        // For example, object 12 yields "12 0 R".
        string lValue = lObject.mObjectIdentifier.ToString() + " 0 R";
        lDictionary.createKey("G", lValue);
        return new NAPXObjectForm(lObject);
    }
    /// <summary>
    /// The reference is built from pObject's own numbers, so object 7 generation 2 gives "7 2 R".
    /// This uses setKey where createG(pObject) uses createKey.
    /// </summary>
    public void setG(NAPXObjectForm pObject)
    {
        PDFDictionary lDictionary = new PDFDictionary();
        lDictionary.initialize(mNav);
        // Create IndirectReference...
        string lValue = pObject.mNav.mObjectIdentifier.ToString() + " " +
            pObject.mNav.mGenerationNumber.ToString() + " R";

        // Create KeyValue pair containing the Object or IndirectReference value
        lDictionary.setKey("G", lValue, true);
    }
    public void createG(NAPXObjectForm pObject) // add Key to the Dictionary Object
    {
        PDFDictionary lDictionary = new PDFDictionary();
        lDictionary.initialize(mNav);
        // Create IndirectReference...
        string lValue = pObject.mNav.mObjectIdentifier.ToString() + " " +
            pObject.mNav.mGenerationNumber.ToString() + " R";

        // Create KeyValue pair containing the Object or IndirectReference value
        lDictionary.createKey("G", lValue);
    }
    /// <summary>
    /// G is required, so it is never removed and the result is always false.
    /// </summary>
    public bool deleteG() { // Key is REQUIRED -- cannot delete REQUIRED keys
        return false;
    }
    /// <summary>
    /// Makes mNav an empty dictionary; use it on a default-constructed instance before any set or
    /// create call.
    /// </summary>
    public void initialize() { mNav.initializeObject(PDFObjectType.ePDFDictionary); }

} // class NAPGraphicsStateParameterSMask {

}
