using System;

namespace PDF
	{
	/* Font Accessor ===================================================================================*/

	///<summary>
	/// Wrapper wrapper for setting fonts within the font dictionary.
	///</summary>
	class NAPFont 
	{
		public PDFNavigator mNav;
		
		public NAPFont(PDFNavigator pNav)
		{
			mNav = new PDFNavigator();
			mNav.initWithNavigator(pNav);
		}
		public NAPFont()
		{
			mNav = new PDFNavigator();
		}
		/// <summary>
		/// Get font dictionary mapped to |pKey| in parent font dictionary.
		///</summary>
		public NAPFontDictionary getKey(string pKey)
		{
			// A missing key throws ERR_PDF_KEY_NOT_FOUND. Use hasKey first to test.
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			PDFNavigator temp = new PDFNavigator();
			if (!dict.getKey(pKey, temp))
			{
				throw new Exception("ERR_PDF_KEY_NOT_FOUND");
			}
			if (temp.getType() == PDFObjectType.ePDFIndirectReference)
			{
				PDFIndirectReference iref = new PDFIndirectReference();
				iref.initialize(temp);
				PDFNavigator navResult = new PDFNavigator();
				// The reference is resolved into a separate navigator, and the returned wrapper is
				// built on it rather than on temp.
				if (!iref.resolve(navResult))
				{
					throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
				}

				navResult.advanceObjHeader();
				NAPFontDictionary retVal = new NAPFontDictionary(navResult);
				return retVal;
			}
			else
			{
				NAPFontDictionary retVal = new NAPFontDictionary(temp);
				return retVal;
			}
		}
		///<summary>
		/// Check to see if a font dictionary is mapped to |pKey|.
		///</summary>
		public bool hasKey(string pKey)
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			PDFNavigator temp = new PDFNavigator();
			if (!dict.getKey(pKey, temp))
			{
				return false;
			}
			else return true;
		}


		///<summary>
		/// Create a key with the value of no other than an new font dictionary.
		///</summary>
		public NAPFontDictionary createKey(string pKey)
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			PDFNavigator temp = new PDFNavigator();
			// The new object is created in mNav's table, and its reference always uses generation
			// 0. Example: identifier 12 gives "12 0 R".
			mNav.mTable.createObject(temp);
			string newObjRef = temp.mObjectIdentifier.ToString() + " 0 R";
			dict.createKey(pKey, newObjRef);
			return new NAPFontDictionary(temp);
		}
		///<summary>
		/// Set |pKey| to be the indirect reference of |pObject|.
		///</summary>
		public void setKey(string pKey, NAPFontDictionary pObject)
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			// The reference uses the object's own identifier and generation. Example: identifier 7
			// and generation 2 give "7 2 R".
			string temp = pObject.mNav.mObjectIdentifier.ToString() + " " + pObject.mNav.mGenerationNumber.ToString() + " R";
			dict.setKey(pKey, temp, true);
		}
		///<summary>
		/// Create |pKey| and ssociate it with |pObject|.
		///</summary>
		public void createKey(string pKey, NAPFontDictionary pObject)
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			string temp = pObject.mNav.mObjectIdentifier.ToString() + " " + pObject.mNav.mGenerationNumber.ToString() + " R";
			dict.createKey(pKey, temp);
		}
		///<summary>
		/// Deleting font dictionaries is not supported; always returns false.
		///</summary>
		public bool deleteKey(string pKey)
		{
			return false;
		}
		///<summary>
		/// Creator. Initializes font dictionary.
		///</summary>
		public void initialize() 
		{
			// Replaces mNav's object with a new, empty dictionary; keys are added later with
			// createKey or setKey.
			mNav.initializeObject(PDFObjectType.ePDFDictionary);
		}
	}
}
