using System;

namespace PDF
	{
	/* Page Layout Dictionary ===================================================================================*/

	/*! \class NAPPageGroup
	    \brief Wrapper class for working with group dictionaries
	*/
	class NAPPageGroup
	{
		/// <summary>
		/// Every accessor builds a new PDFDictionary on this navigator, so nothing is kept
		/// between calls.
		/// </summary>
		public PDFNavigator mNav;
		
		public NAPPageGroup(PDFNavigator pNav)
		{
			// Keeps its own navigator, set up from pNav.
			mNav = new PDFNavigator();
			mNav.initWithNavigator(pNav);
		}
		public NAPPageGroup()
		{
			// The navigator has no object until initialize is called.
			mNav = new PDFNavigator();
		}
		/// <summary> 
		/// Get the ObjName representing 
		/// </summary>
		public string getType()
		{
			// Type is treated as required: a missing key throws ERR_PDF_REQUIRED_KEY_NOT_FOUND,
			// while CS and S throw ERR_PDF_OPTIONAL_KEY_NOT_FOUND.
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			PDFNavigator temp = new PDFNavigator();
			if (!dict.getKey("Type", temp))
			{
				throw new Exception("ERR_PDF_REQUIRED_KEY_NOT_FOUND");
			}
			// An indirect value is resolved into temp and advanceObjHeader runs before it is read,
			// so direct and indirect values are read the same way.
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
		/// Tests presence only. An indirect value is not resolved here.
		/// </summary>
		public bool hasType()
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			PDFNavigator temp = new PDFNavigator();
			if (!dict.getKey("Type", temp))
			{
				return false;
			}
			else return true;
		}
		public bool removeType()
		{
			return true;
		}
		public void setType(string pObject)
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			dict.setKey("Type", pObject, true);
		}
		public string getDefaultType()
		{
			// The default is given in name form with the leading '/'. setType stores its argument
			// as given.
			return "/Group";
		}
		/// <summary> 
		/// Get the ObjName representing 
		/// </summary>
		public string getCS()
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			PDFNavigator temp = new PDFNavigator();
			if (!dict.getKey("CS", temp))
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
		public bool hasCS()
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			PDFNavigator temp = new PDFNavigator();
			if (!dict.getKey("CS", temp))
			{
				return false;
			}
			else return true;
		}
		public bool removeCS()
		{
			return true;
		}
		public void setCS(string pObject)
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			dict.setKey("CS", pObject, true);
		}
		/// <summary> 
		/// Get the ObjName representing 
		/// </summary>
		public string getS()
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			PDFNavigator temp = new PDFNavigator();
			if (!dict.getKey("S", temp))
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
		public bool hasS()
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			PDFNavigator temp = new PDFNavigator();
			if (!dict.getKey("S", temp))
			{
				return false;
			}
			else return true;
		}
		public bool removeS()
		{
			return true;
		}
		public void setS(string pObject)
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			dict.setKey("S", pObject, true);
		}
		public bool getI()
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			PDFNavigator temp = new PDFNavigator();
			if (!dict.getKey("I", temp))
			{
				return getDefaultI();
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
			return temp.asBoolean();

		}
		public bool hasI()
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			PDFNavigator temp = new PDFNavigator();
			if (!dict.getKey("I", temp))
			{
				return false;
			}
			else return true;
		}
		public bool removeI()
		{
			return true;
		}
		public void setI(bool pObject)
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			dict.setKey("I", pObject, true);
		}
		public bool getDefaultI()
		{
			return false;
		}
		public bool getK()
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			PDFNavigator temp = new PDFNavigator();
			if (!dict.getKey("K", temp))
			{
				return getDefaultK();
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
			return temp.asBoolean();

		}
		public bool hasK()
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			PDFNavigator temp = new PDFNavigator();
			if (!dict.getKey("K", temp))
			{
				return false;
			}
			else return true;
		}
		public bool removeK()
		{
			return true;
		}
		public void setK(bool pObject)
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			dict.setKey("K", pObject, true);
		}
		public bool getDefaultK()
		{
			return false;
		}
		/// <summary> 
		/// Creator. Initializes page group dictionary. Must specify an optional type if not assuming Transparency.
		/// </summary>
		public void initialize(string pType) 
		{
			// Replaces mNav's object with a new dictionary, then writes pType as its Type entry.
			mNav.initializeObject(PDFObjectType.ePDFDictionary);
			setType(pType);
		}
		
	}
}
