/*
 * Wraps a PDF dictionary object, reached through a navigator, as a tiling-pattern stream and gives
 * typed get, has and set accessors for its keys and stream body. Every accessor builds a fresh
 * PDFDictionary over mNav, so the navigator is the only state the methods share, and each call
 * reads or writes the document directly. Scalar getters resolve an indirect reference in place
 * before converting the value. Object getters such as getBBox hand a resolved navigator to a
 * wrapper class instead. The create methods allocate a new object in mNav's table and store an "N
 * 0 R" reference under the key, and initialize must turn mNav into a dictionary before any setter
 * writes to it.
 */
using System;

namespace PDF
{
    class NAPXObjectPattern
    {
		/// <summary>
		/// Marks the dictionary's place in the document. Every accessor starts from it, and the
		/// create methods reach the object table through its mTable.
		/// </summary>
		public PDFNavigator mNav;

        public NAPXObjectPattern(PDFNavigator pNav)
		{
			// mNav is a navigator of this wrapper's own, set up from pNav rather than holding pNav
			// itself.
			mNav = new PDFNavigator();
			mNav.initWithNavigator(pNav);
		}

		public NAPXObjectPattern()
		{
			// This leaves mNav blank, so call initialize before any get, has or set method.
			mNav = new PDFNavigator();
		}
	
		// required key "Length", null
		public int getLength()
		{
			// Reads Length as a 32-bit integer. A missing key throws, and a value such as "7 0 R"
			// is followed to object 7 before it is converted.
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);

			PDFNavigator tNav = new PDFNavigator();
			if (!dict.getKey("Length", tNav))
				throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");

			// For an indirect value, resolve moves tNav onto the target object, and
			// advanceObjHeader steps past that object's header so asInt32 reads the value rather
			// than the header. A failed resolve throws.
			if (tNav.getType() == PDFObjectType.ePDFIndirectReference)
			{
				PDFIndirectReference indRef = new PDFIndirectReference();
				indRef.initialize(tNav);
				if (!indRef.resolve(tNav))
					throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
				tNav.advanceObjHeader();
			}
			return tNav.asInt32();
		}
		public bool hasLength()
		{
			// Each has method only tests that the key is present; it does not look at the value's
			// type or follow references.
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);

			PDFNavigator indObj = new PDFNavigator();
			if(!dict.getKey("Length", indObj))
				return false;
			return true;
		}	
		public bool removeLength()
		{
			return true;
		}
		public void setLength(int pObject)
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			// Length is written exactly as given and is not derived from the stream body;
			// initialize passes the same pLength here and to setData.
			dict.setKey("Length", pObject, true);
		}
		
		public void getData(PDFNavigator pNav)
		{
			PDFDictionary dict = new PDFDictionary();
			// Each call rebuilds the dictionary view from mNav, so whatever the caller's navigator
			// held before is replaced by the stream body.
			dict.initialize(mNav);
			// Reads the stream body into the caller's navigator; hasData() checks that it is there.
			dict.getStreamData(pNav);
		}
		public bool hasData()
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);

			PDFNavigator indObj = new PDFNavigator();
			// The body is read into a scratch navigator only to learn whether getStreamData
			// succeeds, and the bytes are then dropped.
			if(!dict.getStreamData(indObj))
				return false;
			return true;
		}
		public bool removeData()
		{
			return true;
		}
		public void setData(byte[] pBuffer, int pLength)
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			// pLength travels with pBuffer to setStreamData, while the Length key itself is
			// written separately by setLength.
			dict.setStreamData(pBuffer, pLength);
		}
		
		//optional key "Type", default value "/XObject"
		public string getType()
		{
			// When Type is absent, the method returns getDefaultType's "/XObject" instead of
			// throwing, unlike the numeric getters. A present value goes through the same
			// indirect-reference step and comes back via asString.
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);

			PDFNavigator tNav = new PDFNavigator();
			if (!dict.getKey("Type", tNav))
				return getDefaultType();

			if (tNav.getType() == PDFObjectType.ePDFIndirectReference)
			{
				PDFIndirectReference indRef = new PDFIndirectReference();
				indRef.initialize(tNav);
				if (!indRef.resolve(tNav))
					throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
				tNav.advanceObjHeader();
			}
			return tNav.asString();
		}
		public bool hasType()
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);

			PDFNavigator indObj = new PDFNavigator();
			if(!dict.getKey("Type", indObj))
				return false;
			return true;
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
			// The default keeps the leading slash of a PDF name, so it compares equal to the text
			// asString returns for a stored name.
			return "/XObject";
		}
		
		//required key "PatternType", null
		public int getPatternType()
		{
			// A missing PatternType throws rather than falling back to getDefaultPatternType. Call
			// hasPatternType first when the key may be absent.
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);

			PDFNavigator tNav = new PDFNavigator();
			if (!dict.getKey("PatternType", tNav))
				throw new Exception("ERR_PDF_REQUIRED_KEY_NOT_FOUND");

			if (tNav.getType() == PDFObjectType.ePDFIndirectReference)
			{
				PDFIndirectReference indRef = new PDFIndirectReference();
				indRef.initialize(tNav);
				if (!indRef.resolve(tNav))
					throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
				tNav.advanceObjHeader();
			}
			return tNav.asInt32();
		}
		public bool hasPatternType()
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);

			PDFNavigator indObj = new PDFNavigator();
			if(!dict.getKey("PatternType", indObj))
				return false;
			return true;
		}	
		public bool removePatternType()
		{
			return true;
		}
		public void setPatternType(int pObject)
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			dict.setKey("PatternType", pObject, true);
		}
		public int getDefaultPatternType()
		{
			// A fallback value only; no getter in this class substitutes it on its own.
			return 1;
		}
		
		//optional key "PaintType", default value null
		public int getPaintType()
		{
			// PaintType is optional, yet a missing key throws, so check hasPaintType first.
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);

			PDFNavigator tNav = new PDFNavigator();
			if (!dict.getKey("PaintType", tNav))
				throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");

			if (tNav.getType() == PDFObjectType.ePDFIndirectReference)
			{
				PDFIndirectReference indRef = new PDFIndirectReference();
				indRef.initialize(tNav);
				if (!indRef.resolve(tNav))
					throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
				tNav.advanceObjHeader();
			}
			return tNav.asInt32();
		}
		public bool hasPaintType()
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);

			PDFNavigator indObj = new PDFNavigator();
			if(!dict.getKey("PaintType", indObj))
				return false;
			return true;
		}	
		public bool removePaintType()
		{
			return true;
		}
		public void setPaintType(int pObject)
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			dict.setKey("PaintType", pObject, true);
		}
		
		//optional key "TilingType", default value null
		public int getTilingType()
		{
			// TilingType follows the same rule as PaintType: it throws when absent and resolves an
			// indirect value before asInt32.
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);

			PDFNavigator tNav = new PDFNavigator();
			if (!dict.getKey("TilingType", tNav))
				throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");

			if (tNav.getType() == PDFObjectType.ePDFIndirectReference)
			{
				PDFIndirectReference indRef = new PDFIndirectReference();
				indRef.initialize(tNav);
				if (!indRef.resolve(tNav))
					throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
				tNav.advanceObjHeader();
			}
			return tNav.asInt32();
		}
		public bool hasTilingType()
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);

			PDFNavigator indObj = new PDFNavigator();
			if(!dict.getKey("TilingType", indObj))
				return false;
			return true;
		}	
		public bool removeTilingType()
		{
			return true;
		}
		public void setTilingType(int pObject)
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			dict.setKey("TilingType", pObject, true);
		}
		
		//optional key "XStep", default value null
		public double getXStep()
		{
			// XStep is read through asNumber into a double, unlike the integer keys above, and a
			// missing key throws.
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);

			PDFNavigator tNav = new PDFNavigator();
			if (!dict.getKey("XStep", tNav))
				throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");

			if (tNav.getType() == PDFObjectType.ePDFIndirectReference)
			{
				PDFIndirectReference indRef = new PDFIndirectReference();
				indRef.initialize(tNav);
				if (!indRef.resolve(tNav))
					throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
				tNav.advanceObjHeader();
			}
			return tNav.asNumber();
		}
		public bool hasXStep()
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);

			PDFNavigator indObj = new PDFNavigator();
			if(!dict.getKey("XStep", indObj))
				return false;
			return true;
		}	
		public bool removeXStep()
		{
			return true;
		}
		public void setXStep(double pObject)
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			dict.setKey("XStep", pObject, true);
		}
		
		//optional key "YStep", default value null
		public double getYStep()
		{
			// YStep follows the same read path as XStep.
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);

			PDFNavigator tNav = new PDFNavigator();
			if (!dict.getKey("YStep", tNav))
				throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");

			if (tNav.getType() == PDFObjectType.ePDFIndirectReference)
			{
				PDFIndirectReference indRef = new PDFIndirectReference();
				indRef.initialize(tNav);
				if (!indRef.resolve(tNav))
					throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
				tNav.advanceObjHeader();
			}
			return tNav.asNumber();
		}
		public bool hasYStep()
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);

			PDFNavigator indObj = new PDFNavigator();
			if(!dict.getKey("YStep", indObj))
				return false;
			return true;
		}	
		public bool removeYStep()
		{
			return true;
		}
		public void setYStep(double pObject)
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			dict.setKey("YStep", pObject, true);
		}
		
		//required key "BBox", null
		public NAPRectangle getBBox()
		{
			// A missing BBox throws. An indirect value resolves into a separate tempNav, so the
			// returned rectangle wraps the target object past its header. A direct array is
			// wrapped in place through tNav.
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);

			PDFNavigator tNav = new PDFNavigator();
			if (!dict.getKey("BBox", tNav))
				throw new Exception("ERR_PDF_KEY_NOT_FOUND");

			if (tNav.getType() == PDFObjectType.ePDFIndirectReference)
			{
				PDFIndirectReference indRef = new PDFIndirectReference();
				indRef.initialize(tNav);
				PDFNavigator tempNav = new PDFNavigator();
				if (!indRef.resolve(tempNav))
					throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
				tempNav.advanceObjHeader();
				return new NAPRectangle(tempNav);
			}
			return new NAPRectangle(tNav);
		}
		public bool hasBBox()
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			PDFNavigator tNav = new PDFNavigator();
			if (!dict.getKey("BBox", tNav))
				return false;
			return true;
		}
		public NAPRectangle createBBox()
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			PDFNavigator tNav = new PDFNavigator();
			// createObject allocates a new object in mNav's table and leaves tNav on it. If its
			// number is 12, the key text becomes "12 0 R", with the generation fixed at 0.
			mNav.mTable.createObject(tNav);
			string tmpKey = tNav.mObjectIdentifier.ToString() + " " + 0 + " R";
			dict.createKey("BBox", tmpKey);
			// The returned rectangle wraps the new object, which the caller then fills. The
			// dictionary holds only the reference to it.
			return new NAPRectangle(tNav);
		}
		public void setBBox(NAPRectangle pObject)
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			// The reference uses pObject's own object number and generation; object 5 with
			// generation 2 gives "5 2 R". pObject's navigator therefore has to sit on an indirect
			// object for the reference to point anywhere.
			string tmpKey = pObject.mNav.mObjectIdentifier.ToString() + " " + pObject.mNav.mGenerationNumber.ToString() + " R";
			dict.setKey("BBox", tmpKey, true);
		}
		public void createBBox(NAPRectangle pObject)
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			string tmpKey = pObject.mNav.mObjectIdentifier.ToString() + " " + pObject.mNav.mGenerationNumber.ToString() + " R";
			// Builds the same reference text as setBBox but stores it through createKey instead of
			// setKey.
			dict.createKey("BBox", tmpKey);
		}
		public bool deleteBBox()
		{
			return false;
		}
		
		//required key "Resources", null
		public NAPResource getResources()
		{
			PDFDictionary dict = new PDFDictionary();
			// Follows the same path as getBBox: it throws when the key is missing, resolves an
			// indirect value into tempNav, and wraps the result in NAPResource.
			dict.initialize(mNav);

			PDFNavigator tNav = new PDFNavigator();
			if (!dict.getKey("Resources", tNav))
				throw new Exception("ERR_PDF_KEY_NOT_FOUND");

			if (tNav.getType() == PDFObjectType.ePDFIndirectReference)
			{
				PDFIndirectReference indRef = new PDFIndirectReference();
				indRef.initialize(tNav);
				PDFNavigator tempNav = new PDFNavigator();
				if (!indRef.resolve(tempNav))
					throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
				tempNav.advanceObjHeader();
				return new NAPResource(tempNav);
			}
			return new NAPResource(tNav);
		}
		public bool hasResources()
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			PDFNavigator tNav = new PDFNavigator();
			if (!dict.getKey("Resources", tNav))
				return false;
			return true;
		}
		public NAPResource createResources()
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			PDFNavigator tNav = new PDFNavigator();
			// Allocates a fresh object exactly as createBBox does and links it under Resources as
			// "N 0 R".
			mNav.mTable.createObject(tNav);
			string tmpKey = tNav.mObjectIdentifier.ToString() + " " + 0 + " R";
			dict.createKey("Resources", tmpKey);
			return new NAPResource(tNav);
		}
		public void setResources(NAPResource pObject)
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			// The reference is built from pObject's object number and generation, as in setBBox.
			string tmpKey = pObject.mNav.mObjectIdentifier.ToString() + " " + pObject.mNav.mGenerationNumber.ToString() + " R";
			dict.setKey("Resources", tmpKey, true);
		}
		public void createResources(NAPResource pObject)
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			string tmpKey = pObject.mNav.mObjectIdentifier.ToString() + " " + pObject.mNav.mGenerationNumber.ToString() + " R";
			dict.createKey("Resources", tmpKey);
		}
		public bool deleteResources()
		{
			return false;
		}
		
		//optional key "Matrix", default value null
		public NAPMatrix getMatrix()
		{
			PDFDictionary dict = new PDFDictionary();
			// Matrix is optional, yet a missing key throws, so call hasMatrix first when it may be
			// absent.
			dict.initialize(mNav);

			PDFNavigator tNav = new PDFNavigator();
			if (!dict.getKey("Matrix", tNav))
				throw new Exception("ERR_PDF_KEY_NOT_FOUND");

			if (tNav.getType() == PDFObjectType.ePDFIndirectReference)
			{
				PDFIndirectReference indRef = new PDFIndirectReference();
				indRef.initialize(tNav);
				PDFNavigator tempNav = new PDFNavigator();
				if (!indRef.resolve(tempNav))
					throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
				tempNav.advanceObjHeader();
				return new NAPMatrix(tempNav);
			}
			return new NAPMatrix(tNav);
		}
		public bool hasMatrix()
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			PDFNavigator tNav = new PDFNavigator();
			if (!dict.getKey("Matrix", tNav))
				return false;
			return true;
		}
		public NAPMatrix createMatrix()
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			PDFNavigator tNav = new PDFNavigator();
			// The new object gets generation 0 in its reference text, whatever generation the
			// table would report.
			mNav.mTable.createObject(tNav);
			string tmpKey = tNav.mObjectIdentifier.ToString() + " " + 0 + " R";
			dict.createKey("Matrix", tmpKey);
			return new NAPMatrix(tNav);
		}
		public void setMatrix(NAPMatrix pObject)
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			// The reference comes from pObject's navigator, so pObject must be placed on its
			// object before this call.
			string tmpKey = pObject.mNav.mObjectIdentifier.ToString() + " " + pObject.mNav.mGenerationNumber.ToString() + " R";
			dict.setKey("Matrix", tmpKey, true);
		}
		public void createMatrix(NAPMatrix pObject)
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			string tmpKey = pObject.mNav.mObjectIdentifier.ToString() + " " + pObject.mNav.mGenerationNumber.ToString() + " R";
			dict.createKey("Matrix", tmpKey);
		}
		public bool deleteMatrix()
		{
			return false;
		}
		
		public void initialize(int pLength, byte[] pBuffer, int pPatternType, int pPaintType, int pTilingType, double pXStep, double pYStep)
		{
			// initializeObject must run first so that mNav is a dictionary before any setKey.
			// Length and the stream body then use the same pLength. BBox, Resources and Matrix are
			// not set here; callers add them with the create or set methods.
			mNav.initializeObject(PDFObjectType.ePDFDictionary);
			setLength(pLength);
			setData(pBuffer, pLength);
			setPatternType(pPatternType);
			setPaintType(pPaintType);
			setTilingType(pTilingType);
			setXStep(pXStep);
			setYStep(pYStep);
		}
	}
}
