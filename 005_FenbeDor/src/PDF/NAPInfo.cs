using System;

namespace PDF
	{
	/* Document Information Dictionary==================================================================================*/

	/*! \class NAPInfo
	    \brief Wrapper class for working with info dictionaries
	*/
	class NAPInfo
	{
		public PDFNavigator mNav;
		/// <summary>
		/// Works on its own navigator initialized from pNav, not on pNav itself.
		/// </summary>
		public NAPInfo(PDFNavigator pNav)
		{
			mNav = new PDFNavigator();
			mNav.initWithNavigator(pNav);
		}
		/// <summary>
		/// Starts with a fresh navigator. initialize then creates an empty dictionary on it.
		/// </summary>
		public NAPInfo()
		{
			mNav = new PDFNavigator();
		}
		/// <summary> 
		/// Get the String representing 
		/// </summary>
		public string getTitle()
		{
			// Each string getter of this dictionary throws ERR_PDF_OPTIONAL_KEY_NOT_FOUND when its
			// key is absent. Use the matching has method first.
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			PDFNavigator temp = new PDFNavigator();
			if (!dict.getKey("Title", temp))
			{
				throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
			}
			// An indirect value is resolved into temp. advanceObjHeader then steps past the object
			// header, so asString reads the value itself.
			if (temp.getType() == PDFObjectType.ePDFIndirectReference)
			{
				PDFIndirectReference iref = new PDFIndirectReference();
				iref.initialize(temp);
				if (!iref.resolve(temp))
				{
					throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
				}
				temp.advanceObjHeader();
			}
			return temp.asString();
		}
		/// <summary>
		/// Only the presence of the key is checked. The value is neither resolved nor type-checked,
		/// so getTitle can still throw when this returns true.
		/// </summary>
		public bool hasTitle()
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			PDFNavigator temp = new PDFNavigator();
			if (!dict.getKey("Title", temp))
			{
				return false;
			}
			else return true;
		}
		public bool removeTitle()
		{
			return true;
		}
		public void setTitle(string pObject)
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			dict.setKey("Title", pObject, true);
		}
		/// <summary> 
		/// Get the String representing 
		/// </summary>
		public string getAuthor()
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			PDFNavigator temp = new PDFNavigator();
			// Same lookup as getTitle. A missing Author throws, so use hasAuthor first.
			if (!dict.getKey("Author", temp))
			{
				throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
			}
			if (temp.getType() == PDFObjectType.ePDFIndirectReference)
			{
				PDFIndirectReference iref = new PDFIndirectReference();
				iref.initialize(temp);
				if (!iref.resolve(temp))
				{
					throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
				}
				temp.advanceObjHeader();
			}
			return temp.asString();
		}
		/// <summary>
		/// Presence only. A true result does not guarantee getAuthor succeeds.
		/// </summary>
		public bool hasAuthor()
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			PDFNavigator temp = new PDFNavigator();
			if (!dict.getKey("Author", temp))
			{
				return false;
			}
			else return true;
		}
		public bool removeAuthor()
		{
			return true;
		}
		public void setAuthor(string pObject)
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			dict.setKey("Author", pObject, true);
		}
		/// <summary> 
		/// Get the String representing 
		/// </summary>
		public string getSubject()
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			PDFNavigator temp = new PDFNavigator();
			// A missing Subject throws rather than returning an empty string.
			if (!dict.getKey("Subject", temp))
			{
				throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
			}
			if (temp.getType() == PDFObjectType.ePDFIndirectReference)
			{
				PDFIndirectReference iref = new PDFIndirectReference();
				iref.initialize(temp);
				if (!iref.resolve(temp))
				{
					throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
				}
				temp.advanceObjHeader();
			}
			return temp.asString();
		}
		public bool hasSubject()
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			PDFNavigator temp = new PDFNavigator();
			if (!dict.getKey("Subject", temp))
			{
				return false;
			}
			else return true;
		}
		public bool removeSubject()
		{
			return true;
		}
		public void setSubject(string pObject)
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			dict.setKey("Subject", pObject, true);
		}
		/// <summary> 
		/// Get the String representing 
		/// </summary>
		public string getKeywords()
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			PDFNavigator temp = new PDFNavigator();
			// A missing Keywords throws. The value comes back as one string, and nothing splits it
			// here.
			if (!dict.getKey("Keywords", temp))
			{
				throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
			}
			if (temp.getType() == PDFObjectType.ePDFIndirectReference)
			{
				PDFIndirectReference iref = new PDFIndirectReference();
				iref.initialize(temp);
				if (!iref.resolve(temp))
				{
					throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
				}
				temp.advanceObjHeader();
			}
			return temp.asString();
		}
		public bool hasKeywords()
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			PDFNavigator temp = new PDFNavigator();
			if (!dict.getKey("Keywords", temp))
			{
				return false;
			}
			else return true;
		}
		public bool removeKeywords()
		{
			return true;
		}
		public void setKeywords(string pObject)
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			dict.setKey("Keywords", pObject, true);
		}
		/// <summary> 
		/// Get the String representing 
		/// </summary>
		public string getCreator()
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			PDFNavigator temp = new PDFNavigator();
			// A missing Creator throws, so check with hasCreator first.
			if (!dict.getKey("Creator", temp))
			{
				throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
			}
			if (temp.getType() == PDFObjectType.ePDFIndirectReference)
			{
				PDFIndirectReference iref = new PDFIndirectReference();
				iref.initialize(temp);
				if (!iref.resolve(temp))
				{
					throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
				}
				temp.advanceObjHeader();
			}
			return temp.asString();
		}
		public bool hasCreator()
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			PDFNavigator temp = new PDFNavigator();
			if (!dict.getKey("Creator", temp))
			{
				return false;
			}
			else return true;
		}
		public bool removeCreator()
		{
			return true;
		}
		public void setCreator(string pObject)
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			dict.setKey("Creator", pObject, true);
		}
		/// <summary> 
		/// Get the String representing 
		/// </summary>
		public string getProducer()
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			PDFNavigator temp = new PDFNavigator();
			// A missing Producer throws, so check with hasProducer first.
			if (!dict.getKey("Producer", temp))
			{
				throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
			}
			if (temp.getType() == PDFObjectType.ePDFIndirectReference)
			{
				PDFIndirectReference iref = new PDFIndirectReference();
				iref.initialize(temp);
				if (!iref.resolve(temp))
				{
					throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
				}
				temp.advanceObjHeader();
			}
			return temp.asString();
		}
		public bool hasProducer()
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			PDFNavigator temp = new PDFNavigator();
			if (!dict.getKey("Producer", temp))
			{
				return false;
			}
			else return true;
		}
		public bool removeProducer()
		{
			return true;
		}
		public void setProducer(string pObject)
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			dict.setKey("Producer", pObject, true);
		}
		/// <summary> 
		/// Get the String representing 
		/// </summary>
		public string getCreationDate()
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			PDFNavigator temp = new PDFNavigator();
			// Returned as the stored string. No date parsing or validation happens here.
			if (!dict.getKey("CreationDate", temp))
			{
				throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
			}
			if (temp.getType() == PDFObjectType.ePDFIndirectReference)
			{
				PDFIndirectReference iref = new PDFIndirectReference();
				iref.initialize(temp);
				if (!iref.resolve(temp))
				{
					throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
				}
				temp.advanceObjHeader();
			}
			return temp.asString();
		}
		public bool hasCreationDate()
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			PDFNavigator temp = new PDFNavigator();
			if (!dict.getKey("CreationDate", temp))
			{
				return false;
			}
			else return true;
		}
		public bool removeCreationDate()
		{
			return true;
		}
		/// <summary>
		/// pObject is stored as given. Nothing here checks that it is a valid date string.
		/// </summary>
		public void setCreationDate(string pObject)
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			dict.setKey("CreationDate", pObject, true);
		}
		/// <summary> 
		/// Get the String representing 
		/// </summary>
		public string getModDate()
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			PDFNavigator temp = new PDFNavigator();
			// Returned as the stored string with no date parsing. A missing key throws.
			if (!dict.getKey("ModDate", temp))
			{
				throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
			}
			if (temp.getType() == PDFObjectType.ePDFIndirectReference)
			{
				PDFIndirectReference iref = new PDFIndirectReference();
				iref.initialize(temp);
				if (!iref.resolve(temp))
				{
					throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
				}
				temp.advanceObjHeader();
			}
			return temp.asString();
		}
		public bool hasModDate()
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			PDFNavigator temp = new PDFNavigator();
			if (!dict.getKey("ModDate", temp))
			{
				return false;
			}
			else return true;
		}
		public bool removeModDate()
		{
			return true;
		}
		/// <summary>
		/// pObject is stored as given, with no date format check.
		/// </summary>
		public void setModDate(string pObject)
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			dict.setKey("ModDate", pObject, true);
		}
		/// <summary>
		/// A missing Trapped falls back to "Unknown" instead of throwing. A present value is passed
		/// to NAPTriState as its string form.
		/// </summary>
		public NAPTriState getTrapped()
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			PDFNavigator temp = new PDFNavigator();
			// Unlike the string keys, absence is not an error here. The default Unknown comes
			// back.
			if (!dict.getKey("Trapped", temp))
			{
				return getDefaultTrapped();
			}
			if (temp.getType() == PDFObjectType.ePDFIndirectReference)
			{
				PDFIndirectReference iref = new PDFIndirectReference();
				iref.initialize(temp);
				if (!iref.resolve(temp))
				{
					throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
				}
				temp.advanceObjHeader();
			}
			// NAPTriState receives the text form of the value. The value must be readable by
			// asString.
			return new NAPTriState(temp.asString());

		}
		/// <summary>
		/// Presence only. A false result still lets getTrapped succeed with the default.
		/// </summary>
		public bool hasTrapped()
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			PDFNavigator temp = new PDFNavigator();
			if (!dict.getKey("Trapped", temp))
			{
				return false;
			}
			else return true;
		}
		public bool removeTrapped()
		{
			return true;
		}
		public void setTrapped(NAPTriState pObject)
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			// Trapped is written as the string form of the tri-state.
			dict.setKey("Trapped", pObject.asString(), true);
		}
		/// <summary>
		/// Each call returns a new instance, so changing it affects no other caller.
		/// </summary>
		public NAPTriState getDefaultTrapped()
		{
			return new NAPTriState("Unknown");
		}
		/// <summary> 
		/// Creator. Initializes info dictionary.
		/// </summary>
		public void initialize() 
		{
			// Replaces mNav's object with a new, empty dictionary.
			mNav.initializeObject(PDFObjectType.ePDFDictionary);
		}
		
	}


}
