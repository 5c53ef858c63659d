/*
 * Gives typed access to the entries of a PDF resource dictionary reached through mNav, with one
 * group of methods for each of the keys ExtGState, ColorSpace, Pattern, Shading, XObject, Font,
 * ProcSet and Properties. Each get method reads its key and throws if the key is missing. If the
 * value is an indirect reference, it resolves it and advances past the object header before
 * wrapping the navigator in the matching NAP type. Each has method only tests whether the key is
 * present. The parameterless create method allocates a new object in mNav.mTable and stores a
 * reference to it. The set and create overloads that take an object write a reference built from
 * that object's identifier and generation number. Every method builds a fresh PDFDictionary over
 * mNav, so mNav is the only state the methods share.
 */
using System;
using PDF;

namespace PDF
{
	internal class NAPResource
	{

		/// <summary>
		/// Positioned on the resource dictionary itself; its mTable is also the object table that
		/// the create methods allocate new objects in.
		/// </summary>
		public PDFNavigator mNav;


		/// <summary>
		/// Binds to an existing dictionary by calling initWithNavigator on a fresh navigator
		/// instead of keeping pNav itself.
		/// </summary>
		public NAPResource(PDFNavigator pNav)
		{
			mNav = new PDFNavigator();
			mNav.initWithNavigator(pNav);
		}

		/// <summary>
		/// Leaves a bare navigator; initialize turns it into a dictionary object before any keys
		/// are read or written.
		/// </summary>
		public NAPResource()
		{
			mNav = new PDFNavigator();
		}

		/// <summary>
		/// Throws ERR_PDF_KEY_NOT_FOUND when the key is absent, so callers for whom the entry is
		/// optional check hasExtGState first.
		/// </summary>
		public NAPExtGState getExtGState()
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);

			PDFNavigator elem = new PDFNavigator();
			if (!dict.getKey("ExtGState", elem))
				throw new Exception("ERR_PDF_KEY_NOT_FOUND");

			// An indirect value is resolved into a new navigator, while a direct value is wrapped
			// exactly where getKey left elem.
			if (elem.getType() == PDFObjectType.ePDFIndirectReference)
			{
				PDFIndirectReference indirect = new PDFIndirectReference();
				indirect.initialize(elem);
				PDFNavigator res = new PDFNavigator();
				// A reference that cannot be resolved throws instead of returning a wrapper around
				// the unresolved reference.
				if (!indirect.resolve(res))
					throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
				// Only the resolved navigator is advanced this way; the direct branch below wraps
				// elem without this step.
				res.advanceObjHeader();

				return new NAPExtGState(res);
			}

			return new NAPExtGState(elem);
		}

		/// <summary>
		/// Checks presence only, so this can return true while getExtGState still throws on a
		/// reference that does not resolve.
		/// </summary>
		public bool hasExtGState()
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);

			PDFNavigator elem = new PDFNavigator();
			if (!dict.getKey("ExtGState", elem))
				return false;

			return true;
		}

		/// <summary>
		/// Allocates the object first, because its mObjectIdentifier is needed for the reference
		/// text. For example, identifier 12 gives "12 0 R". The returned wrapper is on the new,
		/// empty object for the caller to fill.
		/// </summary>
		public NAPExtGState createExtGState()
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);

			PDFNavigator newObj = new PDFNavigator();

			mNav.mTable.createObject(newObj);
			String ref1 = "";
			ref1 += newObj.mObjectIdentifier;
			// The generation is always written as 0 here, whereas the overloads that take an
			// object use that object's mGenerationNumber.
			ref1 += " 0 R";
			dict.createKey("ExtGState", ref1);
			return new NAPExtGState(newObj);
		}

		/// <summary>
		/// The reference text comes from the passed object's navigator. For example, identifier 7
		/// with generation 2 gives "7 2 R", which is written with setKey rather than createKey.
		/// </summary>
		public void setExtGState(NAPExtGState pObject)
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			String ref1 = "";
			ref1 += pObject.mNav.mObjectIdentifier;
			ref1 += " ";
			ref1 += pObject.mNav.mGenerationNumber;
			ref1 += " R";
			dict.setKey("ExtGState", ref1, true);
		}
		/// <summary>
		/// Builds the same reference text as setExtGState but writes it with createKey. Unlike the
		/// parameterless createExtGState, it allocates no new table object.
		/// </summary>
		public void createExtGState(NAPExtGState pObject)
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			String ref1 = "";
			ref1 += pObject.mNav.mObjectIdentifier;
			ref1 += " ";
			ref1 += pObject.mNav.mGenerationNumber;
			ref1 += " R";
			dict.createKey("ExtGState", ref1);
		}
		public bool deleteExtGState()
		{
			return false;
		}

		/// <summary>
		/// Same lookup as getExtGState, but for the ColorSpace key. It throws ERR_PDF_KEY_NOT_FOUND
		/// or ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE on the same two failures.
		/// </summary>
		public NAPColorSpace getColorSpace()
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);

			PDFNavigator elem = new PDFNavigator();
			if (!dict.getKey("ColorSpace", elem))
				throw new Exception("ERR_PDF_KEY_NOT_FOUND");

			if (elem.getType() == PDFObjectType.ePDFIndirectReference)
			{
				PDFIndirectReference indirect = new PDFIndirectReference();
				indirect.initialize(elem);
				PDFNavigator res = new PDFNavigator();
				if (!indirect.resolve(res))
					throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
				res.advanceObjHeader();

				return new NAPColorSpace(res);
			}

			return new NAPColorSpace(elem);
		}

		/// <summary>
		/// Presence test only; the value's type is not checked.
		/// </summary>
		public bool hasColorSpace()
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);

			PDFNavigator elem = new PDFNavigator();
			if (!dict.getKey("ColorSpace", elem))
				return false;

			return true;
		}

		/// <summary>
		/// Always stores an indirect reference to a newly allocated object, never a direct value.
		/// </summary>
		public NAPColorSpace createColorSpace()
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);

			PDFNavigator newObj = new PDFNavigator();

			mNav.mTable.createObject(newObj);
			String ref1 = "";
			ref1 += newObj.mObjectIdentifier;
			ref1 += " 0 R";
			dict.createKey("ColorSpace", ref1);
			return new NAPColorSpace(newObj);
		}

		/// <summary>
		/// The passed object must already have an identifier and generation number, because only
		/// those two values end up in the dictionary.
		/// </summary>
		public void setColorSpace(NAPColorSpace pObject)
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			String ref1 = "";
			ref1 += pObject.mNav.mObjectIdentifier;
			ref1 += " ";
			ref1 += pObject.mNav.mGenerationNumber;
			ref1 += " R";
			dict.setKey("ColorSpace", ref1, true);
		}
		/// <summary>
		/// createKey counterpart of setColorSpace; no new object is allocated.
		/// </summary>
		public void createColorSpace(NAPColorSpace pObject)
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			String ref1 = "";
			ref1 += pObject.mNav.mObjectIdentifier;
			ref1 += " ";
			ref1 += pObject.mNav.mGenerationNumber;
			ref1 += " R";
			dict.createKey("ColorSpace", ref1);
		}
		public bool deleteColorSpace()
		{
			return false;
		}

		/// <summary>
		/// The Pattern entry is resolved the same way: follow an indirect reference, or wrap the
		/// direct value in place.
		/// </summary>
		public NAPPattern getPattern()
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);

			PDFNavigator elem = new PDFNavigator();
			if (!dict.getKey("Pattern", elem))
				throw new Exception("ERR_PDF_KEY_NOT_FOUND");

			if (elem.getType() == PDFObjectType.ePDFIndirectReference)
			{
				PDFIndirectReference indirect = new PDFIndirectReference();
				indirect.initialize(elem);
				PDFNavigator res = new PDFNavigator();
				if (!indirect.resolve(res))
					throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
				res.advanceObjHeader();

				return new NAPPattern(res);
			}

			return new NAPPattern(elem);
		}

		/// <summary>
		/// Returns false only when getKey cannot find Pattern.
		/// </summary>
		public bool hasPattern()
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);

			PDFNavigator elem = new PDFNavigator();
			if (!dict.getKey("Pattern", elem))
				return false;

			return true;
		}

		/// <summary>
		/// For example, a new object with identifier 5 is recorded as "5 0 R" under Pattern.
		/// </summary>
		public NAPPattern createPattern()
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);

			PDFNavigator newObj = new PDFNavigator();

			mNav.mTable.createObject(newObj);
			String ref1 = "";
			ref1 += newObj.mObjectIdentifier;
			ref1 += " 0 R";
			dict.createKey("Pattern", ref1);
			return new NAPPattern(newObj);
		}

		/// <summary>
		/// Writes "identifier generation R" for the given pattern through setKey.
		/// </summary>
		public void setPattern(NAPPattern pObject)
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			String ref1 = "";
			ref1 += pObject.mNav.mObjectIdentifier;
			ref1 += " ";
			ref1 += pObject.mNav.mGenerationNumber;
			ref1 += " R";
			dict.setKey("Pattern", ref1, true);
		}
		/// <summary>
		/// Same reference text as setPattern, but written through createKey.
		/// </summary>
		public void createPattern(NAPPattern pObject)
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			String ref1 = "";
			ref1 += pObject.mNav.mObjectIdentifier;
			ref1 += " ";
			ref1 += pObject.mNav.mGenerationNumber;
			ref1 += " R";
			dict.createKey("Pattern", ref1);
		}
		public bool deletePattern()
		{
			return false;
		}

		/// <summary>
		/// Shading lookup, with the same two exceptions as the other get methods.
		/// </summary>
		public NAPShading getShading()
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);

			PDFNavigator elem = new PDFNavigator();
			if (!dict.getKey("Shading", elem))
				throw new Exception("ERR_PDF_KEY_NOT_FOUND");

			if (elem.getType() == PDFObjectType.ePDFIndirectReference)
			{
				PDFIndirectReference indirect = new PDFIndirectReference();
				indirect.initialize(elem);
				PDFNavigator res = new PDFNavigator();
				if (!indirect.resolve(res))
					throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
				res.advanceObjHeader();

				return new NAPShading(res);
			}

			return new NAPShading(elem);
		}

		/// <summary>
		/// Presence test for the Shading key.
		/// </summary>
		public bool hasShading()
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);

			PDFNavigator elem = new PDFNavigator();
			if (!dict.getKey("Shading", elem))
				return false;

			return true;
		}

		/// <summary>
		/// Allocates a new object in mNav.mTable and links it under Shading with generation 0.
		/// </summary>
		public NAPShading createShading()
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);

			PDFNavigator newObj = new PDFNavigator();

			mNav.mTable.createObject(newObj);
			String ref1 = "";
			ref1 += newObj.mObjectIdentifier;
			ref1 += " 0 R";
			dict.createKey("Shading", ref1);
			return new NAPShading(newObj);
		}

		/// <summary>
		/// Uses the shading's own generation number, so generation 3 of object 9 becomes "9 3 R".
		/// </summary>
		public void setShading(NAPShading pObject)
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			String ref1 = "";
			ref1 += pObject.mNav.mObjectIdentifier;
			ref1 += " ";
			ref1 += pObject.mNav.mGenerationNumber;
			ref1 += " R";
			dict.setKey("Shading", ref1, true);
		}
		/// <summary>
		/// createKey variant that links an existing shading without allocating an object.
		/// </summary>
		public void createShading(NAPShading pObject)
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			String ref1 = "";
			ref1 += pObject.mNav.mObjectIdentifier;
			ref1 += " ";
			ref1 += pObject.mNav.mGenerationNumber;
			ref1 += " R";
			dict.createKey("Shading", ref1);
		}
		public bool deleteShading()
		{
			return false;
		}

		/// <summary>
		/// XObject lookup. An indirect value is wrapped only after it is resolved and advanced past
		/// its header.
		/// </summary>
		public NAPXObject getXObject()
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);

			PDFNavigator elem = new PDFNavigator();
			if (!dict.getKey("XObject", elem))
				throw new Exception("ERR_PDF_KEY_NOT_FOUND");

			if (elem.getType() == PDFObjectType.ePDFIndirectReference)
			{
				PDFIndirectReference indirect = new PDFIndirectReference();
				indirect.initialize(elem);
				PDFNavigator res = new PDFNavigator();
				if (!indirect.resolve(res))
					throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
				res.advanceObjHeader();

				return new NAPXObject(res);
			}

			return new NAPXObject(elem);
		}

		/// <summary>
		/// Does not resolve anything, so it cannot fail on a broken reference.
		/// </summary>
		public bool hasXObject()
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);

			PDFNavigator elem = new PDFNavigator();
			if (!dict.getKey("XObject", elem))
				return false;

			return true;
		}

		/// <summary>
		/// The returned NAPXObject wraps newObj, the navigator that createObject filled in, so
		/// writes through it go to the new object.
		/// </summary>
		public NAPXObject createXObject()
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);

			PDFNavigator newObj = new PDFNavigator();

			mNav.mTable.createObject(newObj);
			String ref1 = "";
			ref1 += newObj.mObjectIdentifier;
			ref1 += " 0 R";
			dict.createKey("XObject", ref1);
			return new NAPXObject(newObj);
		}

		/// <summary>
		/// Replaces or sets the XObject entry with a reference to pObject through setKey.
		/// </summary>
		public void setXObject(NAPXObject pObject)
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			String ref1 = "";
			ref1 += pObject.mNav.mObjectIdentifier;
			ref1 += " ";
			ref1 += pObject.mNav.mGenerationNumber;
			ref1 += " R";
			dict.setKey("XObject", ref1, true);
		}
		/// <summary>
		/// createKey form of setXObject; it reads pObject.mNav and does not change it.
		/// </summary>
		public void createXObject(NAPXObject pObject)
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			String ref1 = "";
			ref1 += pObject.mNav.mObjectIdentifier;
			ref1 += " ";
			ref1 += pObject.mNav.mGenerationNumber;
			ref1 += " R";
			dict.createKey("XObject", ref1);
		}
		public bool deleteXObject()
		{
			return false;
		}

		/// <summary>
		/// Font lookup. An absent key throws rather than returning an empty wrapper.
		/// </summary>
		public NAPFont getFont()
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);

			PDFNavigator elem = new PDFNavigator();
			if (!dict.getKey("Font", elem))
				throw new Exception("ERR_PDF_KEY_NOT_FOUND");

			if (elem.getType() == PDFObjectType.ePDFIndirectReference)
			{
				PDFIndirectReference indirect = new PDFIndirectReference();
				indirect.initialize(elem);
				PDFNavigator res = new PDFNavigator();
				if (!indirect.resolve(res))
					throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
				res.advanceObjHeader();

				return new NAPFont(res);
			}

			return new NAPFont(elem);
		}

		/// <summary>
		/// Presence test for the Font key.
		/// </summary>
		public bool hasFont()
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);

			PDFNavigator elem = new PDFNavigator();
			if (!dict.getKey("Font", elem))
				return false;

			return true;
		}

		/// <summary>
		/// Example: when createObject assigns identifier 20, the dictionary gains Font with the
		/// value "20 0 R".
		/// </summary>
		public NAPFont createFont()
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);

			PDFNavigator newObj = new PDFNavigator();

			mNav.mTable.createObject(newObj);
			String ref1 = "";
			ref1 += newObj.mObjectIdentifier;
			ref1 += " 0 R";
			dict.createKey("Font", ref1);
			return new NAPFont(newObj);
		}

		/// <summary>
		/// The reference uses pObject's identifier and generation exactly as stored on its
		/// navigator.
		/// </summary>
		public void setFont(NAPFont pObject)
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			String ref1 = "";
			ref1 += pObject.mNav.mObjectIdentifier;
			ref1 += " ";
			ref1 += pObject.mNav.mGenerationNumber;
			ref1 += " R";
			dict.setKey("Font", ref1, true);
		}
		/// <summary>
		/// Adds the Font key via createKey with the same reference text that setFont builds.
		/// </summary>
		public void createFont(NAPFont pObject)
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			String ref1 = "";
			ref1 += pObject.mNav.mObjectIdentifier;
			ref1 += " ";
			ref1 += pObject.mNav.mGenerationNumber;
			ref1 += " R";
			dict.createKey("Font", ref1);
		}
		public bool deleteFont()
		{
			return false;
		}

		/// <summary>
		/// ProcSet lookup, handled like the others even though its wrapper type is NAPProcset.
		/// </summary>
		public NAPProcset getProcSet()
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);

			PDFNavigator elem = new PDFNavigator();
			if (!dict.getKey("ProcSet", elem))
				throw new Exception("ERR_PDF_KEY_NOT_FOUND");

			if (elem.getType() == PDFObjectType.ePDFIndirectReference)
			{
				PDFIndirectReference indirect = new PDFIndirectReference();
				indirect.initialize(elem);
				PDFNavigator res = new PDFNavigator();
				if (!indirect.resolve(res))
					throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
				res.advanceObjHeader();

				return new NAPProcset(res);
			}

			return new NAPProcset(elem);
		}

		/// <summary>
		/// Presence test for the ProcSet key.
		/// </summary>
		public bool hasProcSet()
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);

			PDFNavigator elem = new PDFNavigator();
			if (!dict.getKey("ProcSet", elem))
				return false;

			return true;
		}

		/// <summary>
		/// Links a newly allocated object under ProcSet, always with generation 0.
		/// </summary>
		public NAPProcset createProcSet()
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);

			PDFNavigator newObj = new PDFNavigator();

			mNav.mTable.createObject(newObj);
			String ref1 = "";
			ref1 += newObj.mObjectIdentifier;
			ref1 += " 0 R";
			dict.createKey("ProcSet", ref1);
			return new NAPProcset(newObj);
		}

		/// <summary>
		/// setKey form for ProcSet; object 4 with generation 0 gives "4 0 R".
		/// </summary>
		public void setProcSet(NAPProcset pObject)
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			String ref1 = "";
			ref1 += pObject.mNav.mObjectIdentifier;
			ref1 += " ";
			ref1 += pObject.mNav.mGenerationNumber;
			ref1 += " R";
			dict.setKey("ProcSet", ref1, true);
		}
		/// <summary>
		/// createKey form for ProcSet; no table allocation takes place.
		/// </summary>
		public void createProcSet(NAPProcset pObject)
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			String ref1 = "";
			ref1 += pObject.mNav.mObjectIdentifier;
			ref1 += " ";
			ref1 += pObject.mNav.mGenerationNumber;
			ref1 += " R";
			dict.createKey("ProcSet", ref1);
		}
		public bool deleteProcSet()
		{
			return false;
		}

		/// <summary>
		/// Properties lookup; an indirect value is resolved and advanced before NAPProperties wraps
		/// it.
		/// </summary>
		public NAPProperties getProperties()
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);

			PDFNavigator elem = new PDFNavigator();
			if (!dict.getKey("Properties", elem))
				throw new Exception("ERR_PDF_KEY_NOT_FOUND");

			if (elem.getType() == PDFObjectType.ePDFIndirectReference)
			{
				PDFIndirectReference indirect = new PDFIndirectReference();
				indirect.initialize(elem);
				PDFNavigator res = new PDFNavigator();
				if (!indirect.resolve(res))
					throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
				res.advanceObjHeader();

				return new NAPProperties(res);
			}

			return new NAPProperties(elem);
		}

		/// <summary>
		/// Presence test for the Properties key.
		/// </summary>
		public bool hasProperties()
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);

			PDFNavigator elem = new PDFNavigator();
			if (!dict.getKey("Properties", elem))
				return false;

			return true;
		}

		/// <summary>
		/// Allocates the Properties object in the same table as mNav and stores a generation-0
		/// reference to it.
		/// </summary>
		public NAPProperties createProperties()
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);

			PDFNavigator newObj = new PDFNavigator();

			mNav.mTable.createObject(newObj);
			String ref1 = "";
			ref1 += newObj.mObjectIdentifier;
			ref1 += " 0 R";
			dict.createKey("Properties", ref1);
			return new NAPProperties(newObj);
		}

		/// <summary>
		/// Writes the given object's "identifier generation R" under Properties with setKey.
		/// </summary>
		public void setProperties(NAPProperties pObject)
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			String ref1 = "";
			ref1 += pObject.mNav.mObjectIdentifier;
			ref1 += " ";
			ref1 += pObject.mNav.mGenerationNumber;
			ref1 += " R";
			dict.setKey("Properties", ref1, true);
		}
		/// <summary>
		/// createKey form of setProperties for an object that already exists.
		/// </summary>
		public void createProperties(NAPProperties pObject)
		{
			PDFDictionary dict = new PDFDictionary();
			dict.initialize(mNav);
			String ref1 = "";
			ref1 += pObject.mNav.mObjectIdentifier;
			ref1 += " ";
			ref1 += pObject.mNav.mGenerationNumber;
			ref1 += " R";
			dict.createKey("Properties", ref1);
		}
		public bool deleteProperties()
		{
			return false;
		}

		/// <summary>
		/// Makes mNav a dictionary object so that the PDFDictionary views built by the other
		/// methods have a dictionary to work on.
		/// </summary>
		public void initialize()
		{
			mNav.initializeObject(PDFObjectType.ePDFDictionary);
		}

	}
}
