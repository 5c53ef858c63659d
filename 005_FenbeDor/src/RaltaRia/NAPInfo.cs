using System;

namespace RaltaRia
	{
	/* Document Information Dictionary==================================================================================*/

	/*! \class NAPInfo
	    \brief Wrapper class for working with info dictionaries
	*/
	class NAPInfo
	{
		public RaltaRiaNavigator mNav;
		public NAPInfo(RaltaRiaNavigator pNav)
		{
			mNav = new RaltaRiaNavigator();
			mNav.initWithNavigator(pNav);
		}
		public NAPInfo()
		{
			mNav = new RaltaRiaNavigator();
		}
		/// <summary> 
		/// Get the String representing 
		/// </summary>
		public string getTitle()
		{
			// Each string getter of this dictionary throws ERR_PDF_OPTIONAL_KEY_NOT_FOUND when its
			// key is absent. Use the matching has method first.
			RaltaRiaDictionary dict = new RaltaRiaDictionary();
			dict.initialize(mNav);
			RaltaRiaNavigator temp = new RaltaRiaNavigator();
			if (!dict.getKey("Title", temp))
			{
				throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
			}
			if (temp.getType() == PDFObjectType.ePDFIndirectReference)
			{
				RaltaRiaIndirectReference iref = new RaltaRiaIndirectReference();
				iref.initialize(temp);
				if (!iref.resolve(temp))
				{
					throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
				}
				temp.advanceObjHeader();
			}
			return temp.asString();
		}
		public bool hasTitle()
		{
			RaltaRiaDictionary dict = new RaltaRiaDictionary();
			dict.initialize(mNav);
			RaltaRiaNavigator temp = new RaltaRiaNavigator();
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
			RaltaRiaDictionary dict = new RaltaRiaDictionary();
			dict.initialize(mNav);
			dict.setKey("Title", pObject, true);
		}
		/// <summary> 
		/// Get the String representing 
		/// </summary>
		public string getAuthor()
		{
			RaltaRiaDictionary dict = new RaltaRiaDictionary();
			dict.initialize(mNav);
			RaltaRiaNavigator temp = new RaltaRiaNavigator();
			if (!dict.getKey("Author", temp))
			{
				throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
			}
			if (temp.getType() == PDFObjectType.ePDFIndirectReference)
			{
				RaltaRiaIndirectReference iref = new RaltaRiaIndirectReference();
				iref.initialize(temp);
				if (!iref.resolve(temp))
				{
					throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
				}
				temp.advanceObjHeader();
			}
			return temp.asString();
		}
		public bool hasAuthor()
		{
			RaltaRiaDictionary dict = new RaltaRiaDictionary();
			dict.initialize(mNav);
			RaltaRiaNavigator temp = new RaltaRiaNavigator();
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
			RaltaRiaDictionary dict = new RaltaRiaDictionary();
			dict.initialize(mNav);
			dict.setKey("Author", pObject, true);
		}
		/// <summary> 
		/// Get the String representing 
		/// </summary>
		public string getSubject()
		{
			RaltaRiaDictionary dict = new RaltaRiaDictionary();
			dict.initialize(mNav);
			RaltaRiaNavigator temp = new RaltaRiaNavigator();
			if (!dict.getKey("Subject", temp))
			{
				throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
			}
			if (temp.getType() == PDFObjectType.ePDFIndirectReference)
			{
				RaltaRiaIndirectReference iref = new RaltaRiaIndirectReference();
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
			RaltaRiaDictionary dict = new RaltaRiaDictionary();
			dict.initialize(mNav);
			RaltaRiaNavigator temp = new RaltaRiaNavigator();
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
			RaltaRiaDictionary dict = new RaltaRiaDictionary();
			dict.initialize(mNav);
			dict.setKey("Subject", pObject, true);
		}
		/// <summary> 
		/// Get the String representing 
		/// </summary>
		public string getKeywords()
		{
			RaltaRiaDictionary dict = new RaltaRiaDictionary();
			dict.initialize(mNav);
			RaltaRiaNavigator temp = new RaltaRiaNavigator();
			if (!dict.getKey("Keywords", temp))
			{
				throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
			}
			if (temp.getType() == PDFObjectType.ePDFIndirectReference)
			{
				RaltaRiaIndirectReference iref = new RaltaRiaIndirectReference();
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
			RaltaRiaDictionary dict = new RaltaRiaDictionary();
			dict.initialize(mNav);
			RaltaRiaNavigator temp = new RaltaRiaNavigator();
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
			RaltaRiaDictionary dict = new RaltaRiaDictionary();
			dict.initialize(mNav);
			dict.setKey("Keywords", pObject, true);
		}
		/// <summary> 
		/// Get the String representing 
		/// </summary>
		public string getCreator()
		{
			RaltaRiaDictionary dict = new RaltaRiaDictionary();
			dict.initialize(mNav);
			RaltaRiaNavigator temp = new RaltaRiaNavigator();
			if (!dict.getKey("Creator", temp))
			{
				throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
			}
			if (temp.getType() == PDFObjectType.ePDFIndirectReference)
			{
				RaltaRiaIndirectReference iref = new RaltaRiaIndirectReference();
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
			RaltaRiaDictionary dict = new RaltaRiaDictionary();
			dict.initialize(mNav);
			RaltaRiaNavigator temp = new RaltaRiaNavigator();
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
			RaltaRiaDictionary dict = new RaltaRiaDictionary();
			dict.initialize(mNav);
			dict.setKey("Creator", pObject, true);
		}
		/// <summary> 
		/// Get the String representing 
		/// </summary>
		public string getProducer()
		{
			RaltaRiaDictionary dict = new RaltaRiaDictionary();
			dict.initialize(mNav);
			RaltaRiaNavigator temp = new RaltaRiaNavigator();
			if (!dict.getKey("Producer", temp))
			{
				throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
			}
			if (temp.getType() == PDFObjectType.ePDFIndirectReference)
			{
				RaltaRiaIndirectReference iref = new RaltaRiaIndirectReference();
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
			RaltaRiaDictionary dict = new RaltaRiaDictionary();
			dict.initialize(mNav);
			RaltaRiaNavigator temp = new RaltaRiaNavigator();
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
			RaltaRiaDictionary dict = new RaltaRiaDictionary();
			dict.initialize(mNav);
			dict.setKey("Producer", pObject, true);
		}
		/// <summary> 
		/// Get the String representing 
		/// </summary>
		public string getCreationDate()
		{
			RaltaRiaDictionary dict = new RaltaRiaDictionary();
			dict.initialize(mNav);
			RaltaRiaNavigator temp = new RaltaRiaNavigator();
			if (!dict.getKey("CreationDate", temp))
			{
				throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
			}
			if (temp.getType() == PDFObjectType.ePDFIndirectReference)
			{
				RaltaRiaIndirectReference iref = new RaltaRiaIndirectReference();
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
			RaltaRiaDictionary dict = new RaltaRiaDictionary();
			dict.initialize(mNav);
			RaltaRiaNavigator temp = new RaltaRiaNavigator();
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
		public void setCreationDate(string pObject)
		{
			RaltaRiaDictionary dict = new RaltaRiaDictionary();
			dict.initialize(mNav);
			dict.setKey("CreationDate", pObject, true);
		}
		/// <summary> 
		/// Get the String representing 
		/// </summary>
		public string getModDate()
		{
			RaltaRiaDictionary dict = new RaltaRiaDictionary();
			dict.initialize(mNav);
			RaltaRiaNavigator temp = new RaltaRiaNavigator();
			if (!dict.getKey("ModDate", temp))
			{
				throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
			}
			if (temp.getType() == PDFObjectType.ePDFIndirectReference)
			{
				RaltaRiaIndirectReference iref = new RaltaRiaIndirectReference();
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
			RaltaRiaDictionary dict = new RaltaRiaDictionary();
			dict.initialize(mNav);
			RaltaRiaNavigator temp = new RaltaRiaNavigator();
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
		public void setModDate(string pObject)
		{
			RaltaRiaDictionary dict = new RaltaRiaDictionary();
			dict.initialize(mNav);
			dict.setKey("ModDate", pObject, true);
		}
		/// <summary>
		/// A missing Trapped falls back to "Unknown" instead of throwing. A present value is passed
		/// to NAPTriState as its string form.
		/// </summary>
		public NAPTriState getTrapped()
		{
			RaltaRiaDictionary dict = new RaltaRiaDictionary();
			dict.initialize(mNav);
			RaltaRiaNavigator temp = new RaltaRiaNavigator();
			if (!dict.getKey("Trapped", temp))
			{
				return getDefaultTrapped();
			}
			if (temp.getType() == PDFObjectType.ePDFIndirectReference)
			{
				RaltaRiaIndirectReference iref = new RaltaRiaIndirectReference();
				iref.initialize(temp);
				if (!iref.resolve(temp))
				{
					throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
				}
				temp.advanceObjHeader();
			}
			return new NAPTriState(temp.asString());

		}
		public bool hasTrapped()
		{
			RaltaRiaDictionary dict = new RaltaRiaDictionary();
			dict.initialize(mNav);
			RaltaRiaNavigator temp = new RaltaRiaNavigator();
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
			RaltaRiaDictionary dict = new RaltaRiaDictionary();
			dict.initialize(mNav);
			// Trapped is written as the string form of the tri-state.
			dict.setKey("Trapped", pObject.asString(), true);
		}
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
