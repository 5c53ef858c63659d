/*
 * Reads and writes the entries of a PDF pattern dictionary (PatternType, Type, Shading, Matrix and
 * ExtGState) at the position held by mNav. No parsed state is cached: each accessor wraps mNav in
 * a fresh PDFDictionary, looks up its key and, when the value is an indirect reference, resolves
 * it before reading. Object-valued entries are returned as NAPShading, NAPMatrix or NAPExtGState
 * wrappers on the resolved navigator. The create methods either allocate a new object in mNav's
 * table or link an existing one, by writing an "id generation R" reference string under the key. A
 * new pattern must go through initialize first, so that the dictionary and its PatternType entry
 * exist before any getter runs.
 */
namespace PDF
{
	class NAPXObjectShading
	{
		/// <summary>
		/// Position of the pattern dictionary. It is the only state, and every accessor and create
		/// method starts from it.
		/// </summary>
		public PDFNavigator mNav;
		public NAPXObjectShading( PDFNavigator pNav)
		{
			// Gets its own navigator initialized from pNav rather than keeping pNav itself.
			mNav = new PDFNavigator();
			mNav.initWithNavigator(pNav);
		}
		public NAPXObjectShading()
		{
			// Left uninitialized here; initialize must set it up before any accessor can find a
			// dictionary.
			mNav = new PDFNavigator();
		}
		//methods
	
		//Required: Yes
		public int getPatternType(/*PatternType*/)
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
	
			PDFNavigator nav = new PDFNavigator();
			// PatternType has no default, so a missing key throws instead of returning a value,
			// unlike getType.
			if(dict.getKey("PatternType", nav) == false)
			{
				// 2.20 Mandatory key/value pairs in a pattern dictionary
				throw new System.Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
			}
	
			// An indirect value such as "5 0 R" is resolved into the same navigator, so nav then
			// points at the referenced object instead of the reference.
			if(nav.getType() == PDFObjectType.ePDFIndirectReference)
			{
				PDFIndirectReference ref_ = new PDFIndirectReference();
				ref_.initialize(nav);
				if(ref_.resolve(nav) == false)
				{
					throw new System.Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
				}
				// Steps past the resolved object's header so the following read sees the value
				// itself.
				nav.advanceObjHeader();
			}
			// Reads the value as a 32-bit integer, whatever the underlying number type.
			return nav.asInt32(); // is "int" for tiling patterns and "float" for shading patterns
		}
		public bool hasPatternType()
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
	
			PDFNavigator nav = new PDFNavigator();
			// True only when the key is present; the value is neither resolved nor checked.
			if(dict.getKey("PatternType", nav) == false)
			{
				return false;
			}
			return true;
		}
		public bool removePatternType(/*PatternType*/)
		{
			return true;
		}
		public void setPatternType(int pObject/*PatternType*/)
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			
			// Writes the integer directly as the dictionary value, with no indirect object.
			dict.setKey("PatternType",pObject, true);
			
		}
		public string getType(/*Type*/)
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
	
			PDFNavigator nav = new PDFNavigator();
			if(dict.getKey("Type", nav) == false)
			{
				// An absent Type reads as "/Pattern", so callers can't tell a missing key from a
				// stored default; use hasType for that.
				return getDefaultType();
			}
	
			if(nav.getType() == PDFObjectType.ePDFIndirectReference)
			{
				PDFIndirectReference ref_ = new PDFIndirectReference();
				ref_.initialize(nav);
				if(ref_.resolve(nav) == false)
				{
					throw new System.Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
				}
				nav.advanceObjHeader();
			}
			// Returned as the stored string, so a name keeps its leading slash, as in the default.
			return nav.asString();
		}
		public bool hasType()
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
	
			PDFNavigator nav = new PDFNavigator();
			if(dict.getKey("Type", nav) == false)
			{
				return false;
			}
			return true;
		}
		public bool removeType(/*Type*/)
		{
			return true;
		}
		public void setType(string pObject/*Type*/)
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			
			dict.setKey("Type",pObject, true);
		}
		public string getDefaultType()
		{
			return "/Pattern";
		}
		public NAPShading getShading(/*Shading*/)
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
	
			PDFNavigator nav = new PDFNavigator();
			if(dict.getKey("Shading", nav) == false)
			{
				throw new System.Exception("ERR_PDF_KEY_NOT_FOUND");
			}
	
			// Here the reference is resolved into a separate destNav, and the returned wrapper
			// points at the target object rather than at the key's value.
			if(nav.getType() == PDFObjectType.ePDFIndirectReference)
			{
				PDFIndirectReference ref_ = new PDFIndirectReference();
				ref_.initialize(nav);
				PDFNavigator destNav = new PDFNavigator();
				if(ref_.resolve(destNav) == false)
				{
					throw new System.Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
				}
				destNav.advanceObjHeader();

				return new NAPShading(destNav);
			}
			// A direct (inline) shading dictionary is wrapped at its position inside this
			// dictionary.
			return new NAPShading(nav);
		}
		public bool hasShading()
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
	
			PDFNavigator nav = new PDFNavigator();
			if(dict.getKey("Shading", nav) == false)
			{
				return false;
			}
			return true;
		}
		public NAPShading createShading(/*Shading*/)
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
	
			PDFNavigator objectNav = new PDFNavigator();
			// Allocates a new object in the table shared with mNav; objectNav is placed on it and
			// receives its identifier.
			mNav.mTable.createObject(objectNav);
			// obtain object identifier of object
			string value = objectNav.mObjectIdentifier.ToString() + " 0 R";

			// create key and link it with key
			dict.createKey("Shading", value);

			// The returned wrapper points at the new object, which is linked but has no content of
			// its own yet.
			return new NAPShading(objectNav);
		}
		public void setShading( NAPShading pObject/*Shading*/)
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			
			// set optional key to key of object
			string value = pObject.mNav.mObjectIdentifier.ToString()+" "+pObject.mNav.mGenerationNumber.ToString()+" R";
			// Replaces the key through setKey, while the overload createShading(NAPShading) below
			// goes through createKey.
			dict.setKey("Shading", value, true);
		}
		public void createShading( NAPShading pObject/*Shading*/)
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);

			// create key and link it with object
			string value = pObject.mNav.mObjectIdentifier.ToString()+" "+pObject.mNav.mGenerationNumber.ToString()+" R";
			// Links an object that already exists instead of allocating one, using its real
			// generation number.
			dict.createKey("Shading", value);
		}
		public bool deleteShading(/*Shading*/)
		{
			return false;
		}
		/// <summary>
		/// Same lookup and resolve steps as getShading; a missing Matrix key throws instead of
		/// yielding a default.
		/// </summary>
		public NAPMatrix getMatrix(/*Matrix*/)
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
	
			PDFNavigator nav = new PDFNavigator();
			if(dict.getKey("Matrix", nav) == false)
			{
				throw new System.Exception("ERR_PDF_KEY_NOT_FOUND");
			}
	
			if(nav.getType() == PDFObjectType.ePDFIndirectReference)
			{
				PDFIndirectReference ref_ = new PDFIndirectReference();
				ref_.initialize(nav);
				PDFNavigator destNav = new PDFNavigator();
				if(ref_.resolve(destNav) == false)
				{
					throw new System.Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
				}
				destNav.advanceObjHeader();

				return new NAPMatrix(destNav);
			}
			return new NAPMatrix(nav);
		}
		public bool hasMatrix()
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
	
			PDFNavigator nav = new PDFNavigator();
			if(dict.getKey("Matrix", nav) == false)
			{
				return false;
			}
			return true;
		}
		public NAPMatrix createMatrix(/*Matrix*/)
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
	
			PDFNavigator objectNav = new PDFNavigator();
			// Same allocation as createShading: new object, reference with generation 0, key
			// linked to it.
			mNav.mTable.createObject(objectNav);
			// obtain object identifier of object
			string value = objectNav.mObjectIdentifier.ToString() + " 0 R";

			// create key and link it with key
			dict.createKey("Matrix", value);

			return new NAPMatrix(objectNav);
		}
		public void setMatrix( NAPMatrix pObject/*Matrix*/)
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			
			// set optional key to key of object
			string value = pObject.mNav.mObjectIdentifier.ToString()+" "+pObject.mNav.mGenerationNumber.ToString()+" R";
			// Reference built from the matrix object's identifier and generation, the same way as
			// setShading.
			dict.setKey("Matrix", value, true);
		}
		public void createMatrix( NAPMatrix pObject/*Matrix*/)
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);

			// create key and link it with object
			string value = pObject.mNav.mObjectIdentifier.ToString()+" "+pObject.mNav.mGenerationNumber.ToString()+" R";
			dict.createKey("Matrix", value);
		}
		public bool deleteMatrix(/*Matrix*/)
		{
			return false;
		}
		/// <summary>
		/// Same lookup and resolve steps as getShading and getMatrix, ending in an NAPExtGState
		/// wrapper.
		/// </summary>
		public NAPExtGState getExtGState(/*ExtGState*/)
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
	
			PDFNavigator nav = new PDFNavigator();
			if(dict.getKey("ExtGState", nav) == false)
			{
				throw new System.Exception("ERR_PDF_KEY_NOT_FOUND");
			}
	
			if(nav.getType() == PDFObjectType.ePDFIndirectReference)
			{
				PDFIndirectReference ref_ = new PDFIndirectReference();
				ref_.initialize(nav);
				PDFNavigator destNav = new PDFNavigator();
				if(ref_.resolve(destNav) == false)
				{
					throw new System.Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
				}
				destNav.advanceObjHeader();

				return new NAPExtGState(destNav);
			}
			return new NAPExtGState(nav);
		}
		public bool hasExtGState()
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
	
			PDFNavigator nav = new PDFNavigator();
			if(dict.getKey("ExtGState", nav) == false)
			{
				return false;
			}
			return true;
		}
		public NAPExtGState createExtGState(/*ExtGState*/)
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
	
			PDFNavigator objectNav = new PDFNavigator();
			// Allocates a new object for ExtGState in the same table; the key gets a generation-0
			// reference to it.
			mNav.mTable.createObject(objectNav);
			// obtain object identifier of object
			string value = objectNav.mObjectIdentifier.ToString() + " 0 R";

			// create key and link it with key
			dict.createKey("ExtGState", value);

			return new NAPExtGState(objectNav);
		}
		public void setExtGState( NAPExtGState pObject/*ExtGState*/)
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			
			// set optional key to key of object
			string value = pObject.mNav.mObjectIdentifier.ToString()+" "+pObject.mNav.mGenerationNumber.ToString()+" R";
			// Same reference format as setShading, written under the ExtGState key.
			dict.setKey("ExtGState", value, true);
		}
		public void createExtGState( NAPExtGState pObject/*ExtGState*/)
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);

			// create key and link it with object
			string value = pObject.mNav.mObjectIdentifier.ToString()+" "+pObject.mNav.mGenerationNumber.ToString()+" R";
			dict.createKey("ExtGState", value);
		}
		public bool deleteExtGState(/*ExtGState*/)
		{
			return false;
		}
	
		// merged initialize and static create method
		// create initializes
		public void initialize( int pPatternType/*PatternType*/)
		{
			// The dictionary object must exist before setPatternType wraps mNav in a
			// PDFDictionary, and PatternType is written at once because getPatternType throws
			// without it.
			mNav.initializeObject(PDFObjectType.ePDFDictionary);
			// set mandatory keys
			setPatternType(pPatternType);
		}
	}
}
