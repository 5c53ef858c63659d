using System;
using PDF;
using RalleRio;
using NCommon;

namespace PDF
{
	/// <summary>
	/// Wraps a resource dictionary reached through a navigator and reads, creates or links named
	/// form and image entries inside it.
	/// </summary>
	internal class NAPXObject
	{
		public PDFNavigator mNav;
		
		public NAPXObject(PDFNavigator pNav)
		{
			// A new navigator is built from the passed one so that this object holds its own
			// position.
			mNav = new PDFNavigator ();
			mNav.initWithNavigator (pNav);
		}
		
		public NAPXObject()
		{
			mNav = new PDFNavigator ();
		}
		
		public NAPXObjectForm getXObjectForm (String pKey)
		{
			PDFDictionary lTmpDictionary = new PDFDictionary ();
	        lTmpDictionary.initialize(mNav);
			PDFNavigator lTmpNav = new PDFNavigator ();
			if (!lTmpDictionary.getKey (pKey, lTmpNav))
				throw new Exception ("ERR_PDF_KEY_NOT_FOUND");
	        // A value stored by reference is followed to its target object, and the navigator is
	        // moved past the object header so the form sits on the object body.
	        if (lTmpNav.getType() == PDF.PDFObjectType.ePDFIndirectReference)
			{
				PDFIndirectReference lIndirect = new PDFIndirectReference();
	            lIndirect.initialize (lTmpNav);
				PDFNavigator lIndirectNav = new PDFNavigator();
	             if (!lIndirect.resolve(lIndirectNav))
					throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
				lIndirectNav.advanceObjHeader ();
	
	            return new NAPXObjectForm(lIndirectNav);
	        }

        // Otherwise the value is used where it sits, as an inline object.
        return new NAPXObjectForm(lTmpNav);
		}
		
		public void setXObjectForm (string pKey, NAPXObjectForm pObject)
		{
			PDFDictionary lTmpDictionary = new PDFDictionary();
        	lTmpDictionary.initialize(mNav);

	        string lValue;
	        // The reference is written with generation 0 no matter what generation the object
	        // carries; setKey writes the actual generation number.
	        lValue = pObject.mNav.mObjectIdentifier.ToString() + " 0 R";
	        // The true flag is handed to the dictionary's setKey as its third argument.
	        lTmpDictionary.setKey(pKey, lValue, true);
		}
		
		public bool hasXObjectForm (string pKey)
		{
			PDFDictionary lTmpDictionary = new PDFDictionary();
        	lTmpDictionary.initialize(mNav);
			PDFNavigator lTmpNav = new PDFNavigator ();
        	bool lRet = lTmpDictionary.getKey(pKey, lTmpNav);
			if (lRet == false)
            	return false;
			return true;
		}
		
		public NAPXObjectForm createXObjectForm (String pKey)
		{  
			PDFDictionary lTmpDictionary = new PDFDictionary();
        	lTmpDictionary.initialize(mNav);
      		PDFNavigator lpTmpNav = new PDFNavigator ();
        
      		// A new object is made in the document's object table first, so its identifier exists
      		// before the key that points to it is written.
      		mNav.mTable.createObject (lpTmpNav);

	        string lValue = lpTmpNav.mObjectIdentifier.ToString() + " 0 R";
	        // createKey is used here rather than setKey, so the key is added as a new entry.
	        lTmpDictionary.createKey(pKey, lValue);
	        return new NAPXObjectForm(lpTmpNav);
		}
		
		public void setKey(string pKey, NAPXObjectForm pObject)
		{
      PDFDictionary lTmpDictionary = new PDFDictionary ();
      lTmpDictionary.initialize (mNav);
      
      // The value has the form "id gen R", an indirect reference to the given object.
      string lValue = pObject.mNav.mObjectIdentifier.ToString() + " " + pObject.mNav.mGenerationNumber.ToString () + " R";
      lTmpDictionary.setKey (pKey, lValue, true);
		}

		public void createKey(string pKey, NAPXObjectForm pObject)
		{
      PDFDictionary lTmpDictionary = new PDFDictionary ();
      lTmpDictionary.initialize (mNav);
      
      string lValue = pObject.mNav.mObjectIdentifier.ToString() + " " + pObject.mNav.mGenerationNumber.ToString () + " R";
      lTmpDictionary.createKey (pKey, lValue);
		}
		
		public bool deleteKeyXObjectForm (string pKey)
		{
			// Nothing is deleted; this always returns false.
			return false;
		}

		//-------------------XObject Image
		public NAPXObjectImage getXObjectImage (String pKey)
		{
			PDFDictionary lTmpDictionary = new PDFDictionary ();
	        lTmpDictionary.initialize(mNav);
			PDFNavigator lTmpNav = new PDFNavigator ();
			if (!lTmpDictionary.getKey (pKey, lTmpNav))
				throw new Exception ("ERR_PDF_KEY_NOT_FOUND");
	        // As with forms, a referenced image is resolved and the header is skipped before
	        // wrapping.
	        if (lTmpNav.getType() == PDF.PDFObjectType.ePDFIndirectReference)
			{
				PDFIndirectReference lIndirect = new PDFIndirectReference();
	            lIndirect.initialize (lTmpNav);
				PDFNavigator lIndirectNav = new PDFNavigator();
	             if (!lIndirect.resolve(lIndirectNav))
					throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
				lIndirectNav.advanceObjHeader ();
	
	            return new NAPXObjectImage(lIndirectNav);
	        }

        return new NAPXObjectImage(lTmpNav);
		}
		
		public void setXObjectImage (string pKey, NAPXObjectImage pObject)
		{
			PDFDictionary lTmpDictionary = new PDFDictionary();
        	lTmpDictionary.initialize(mNav);

	        string lValue;
	        // As with forms, the generation is written as 0 here.
	        lValue = pObject.mNav.mObjectIdentifier.ToString() + " 0 R";
	        lTmpDictionary.setKey(pKey, lValue, true);
		}
		
		public bool hasXObjectImage (string pKey)
		{
			PDFDictionary lTmpDictionary = new PDFDictionary();
        	lTmpDictionary.initialize(mNav);
			PDFNavigator lTmpNav = new PDFNavigator ();
        	bool lRet = lTmpDictionary.getKey(pKey, lTmpNav);
			if (lRet == false)
            	return false;
			return true;
		}
		
		public NAPXObjectImage createXObjectImage (String pKey)
		{  
			PDFDictionary lTmpDictionary = new PDFDictionary();
        	lTmpDictionary.initialize(mNav);
      		PDFNavigator lpTmpNav = new PDFNavigator ();
        
      		mNav.mTable.createObject (lpTmpNav);

	        // The fresh object's reference is added under the key, and the returned image wraps
	        // that new object.
	        string lValue = lpTmpNav.mObjectIdentifier.ToString() + " 0 R";
	        lTmpDictionary.createKey(pKey, lValue);
	        return new NAPXObjectImage(lpTmpNav);
		}
		
		public void setKey(string pKey, NAPXObjectImage pObject)
		{
      PDFDictionary lTmpDictionary = new PDFDictionary ();
      lTmpDictionary.initialize (mNav);
      
      string lValue = pObject.mNav.mObjectIdentifier.ToString() + " " + pObject.mNav.mGenerationNumber.ToString () + " R";
      lTmpDictionary.setKey (pKey, lValue, true);
		}

		public void createKey(string pKey, NAPXObjectImage pObject)
		{
      PDFDictionary lTmpDictionary = new PDFDictionary ();
      lTmpDictionary.initialize (mNav);
      
      string lValue = pObject.mNav.mObjectIdentifier.ToString() + " " + pObject.mNav.mGenerationNumber.ToString () + " R";
      lTmpDictionary.createKey (pKey, lValue);
		}
		
		public bool deleteKeyXObjectImage (string pKey)
		{
			return false;
		}
		
		/*basic*/
		public void initialize() // initialize new object
		{
			// Makes the wrapped navigator a new, empty dictionary object.
			mNav.initializeObject(PDFObjectType.ePDFDictionary);
		}
	}
}
