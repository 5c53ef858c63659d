using System;
using System.Text;
using NCommon;
using RalleRio;
using PDF;

namespace FenbeDor {
/* ******************************************************************* */
/* Class Package */
/* ******************************************************************* */

/** \ingroup Access
 *
 * A Package consists of Parts and is the representation of an XPS file.
 * Client applications may only interface with it to read the contents,
 * add new content or export the XPS file in PDF format. For describing
 * the structure of an XPS file the Object Protocol Tree is used. For
 * accessing bits and pieces within the XPS content on a more fine grained
 * level, the access package comes with a utility called protocol. Please
 * read all about this concept in its description.
 */

internal class NAPackage
{
	public NAPackage()
	{
		mNumParts = 0;
		mSource = null;
		mDirty = true;
		mFileName = "";
	}

	~NAPackage()
	{
		// Clears the part references in ID order, skipping null slots, and then drops the source.
		for (uint i = 0; i < mNumParts; ++i) {
			if (mParts.atIndex(i) != null) {
				mParts.setAtIndex(i, null);
			}
		}
		if (mSource != null) {
			mSource = null;
		}
	}
	
	public void cleanupCairo()
	{
		// Deleted parts are included, since only null slots are skipped.
		for (uint i = 0; i < mNumParts; ++i) {
			if (mParts.atIndex(i) != null) {
				mParts.atIndex(i).cleanupCairo();
			}
		}
	}
	
	
	/// convenience method
	public NAFixedDocumentSequencePart getFixedDocumentSequence()
	{
		ushort mPartID;
		if (!searchInParts(Part.Type.FixedDocumentSequence, out mPartID)) {
			throw new Exception("ERR_OBJECT_NO_FIXED_DOCUMENT_SEQUENCE");
		}
		return (NAFixedDocumentSequencePart)getPart(mPartID);
	}
	
	/// sets the dirty flag for this package
	public void setDirty(bool pDirty)
	{
		mDirty = pDirty;
	}

	/// gets the dirty flag of this package
	public bool getDirty()
	{
		return mDirty;
	}
	
	/// returns the current filename of this package
	/// this can be any filename associated with this package
	/// if no filename was used in the init process and the filename has
	/// not been explicitly set, getSource().getFilename() is returned by this
	/// method if mFileName = "".
	public string getFileName()
	{
		// An explicitly set name takes precedence over the name of the source.
		if (mFileName != "") {
			return mFileName;
		}
		return getSource().getFilename();
	}

	/// returns the filename of the file to write to
	/// this filename only is returned if it is set explicitly and not the name
	/// automatically associated with the source of this package.
	public bool hasFileName()
	{
		return mFileName != "";
	}

	/// sets the current filename of this package
	/// this is an explicit filename and will be used by writePackageToFile
	/// when called with a pFile argument of "".
	public void setFileName(string pFileName)
	{
		mFileName = pFileName;
	}


	/// gives the package an NAPackageSource, which is responsible
	/// for initializing the parts of the package and writing the package to
	/// file.
	public void giveSource(NAPackageSource pSource)
	{
		mSource = pSource;
	}

	/// returns the package source of this package
	public NAPackageSource getSource()
	{
		return mSource;
	}



	// -------- parts handling


	/* 
	 * adding and removing parts and other interaction with parts.
	 */
	/// adds a part to the package
	/// if pPart is a XML part, the constructed XPart object is of type
	/// XMLPart and therefore all setXML... functions can take place on it
	/// from client's point of view.
	///
	/// if pPart is NO XML part, the client application has to use
	/// initFromFile or initFromBuffer for feeding the actual content data
	/// into this object.
	///
	/// the method returns the PackageID of the newly created XPart, 0 if 
	/// error occurred.
	public ushort addPart(NAPart pPart)
	{
		// Part IDs are ushort, so at most 65536 parts (IDs 0 to 65535) are allowed. When the
		// 65536th part is added it gets ID 65535 and mNumParts becomes 65536, so the next call
		// throws.
		if (mNumParts >= 65536) { // don't overflow ushort
			throw new Exception("ERR_INIT_TOO_MANY_PARTS");
		}

		// The package ID is the part's index in mParts and in mPartsDeleted. Both vectors grow
		// together here, so one ID addresses the same slot in each.
		pPart.setPackageID((ushort)mNumParts);
		mParts.push_back(pPart);
		// Every part needs a deleted flag at the same index, or the searches would read flags
		// belonging to other parts.
		mPartsDeleted.push_back(false);
		// Returns the value before the increment, which is the ID that was just assigned.
		return (ushort)(mNumParts++);
	}

	public ushort addCopyOf(NAPart pPart, string pNewName, bool pFailIfAlreadyExists)
	{
		NStringAdapter mRelNameAdapter = new NStringAdapter(pNewName);
		// The name is stored without its leading "/", the same form searchInPartsWithTypeHint
		// compares against.
		if (pNewName[0] == '/') mRelNameAdapter = mRelNameAdapter.substr(1, mRelNameAdapter.length() - 1);
		string mRelName = mRelNameAdapter.mString;

		ushort mPartID;
		// An existing name yields the existing ID. Nothing is copied over that part unless
		// pFailIfAlreadyExists makes the call throw.
		if (searchInParts(mRelName, out mPartID)) {
			if (pFailIfAlreadyExists) {
				throw new Exception("ERR_ACCESS_PART_NAME_ALREADY_IN_USE");
			}
			return mPartID;
		}

		// create a new part with the given mPartName
		NAPart mNewPart;
		mNewPart = NAPart.factory(this, mRelName, pPart.getType());

		// copy the entire source part to the new one
		pPart.copyTo(mNewPart);

		// add it to the package
		ushort mNewPartID;
		mNewPartID = addPart(mNewPart);
		mParts.atIndex(mNewPartID).rename(mRelName);

		// @CONTENT-TYPE
		// get this package's content types part
		ushort mContentTypesID;
		// The new part has already been added at this point. If the content types part is missing,
		// it stays in the package while the method throws.
		if (!searchInParts(NAPart.kPartName_ContentTypes, out mContentTypesID)) {
			throw new Exception("ERR_ACCESS_CANNOT_FIND_CONTENT_TYPES_PART");
		}
		((NAContentTypesPart)getPart(mContentTypesID)).registerContentTypeOfPart(pPart, pNewName);
		return mNewPartID;
	}

	/// creates a new XMLPart.

	/// this method can be used to create a new XML part of a given type and with a given content.
	/// the parameter pNewName overrides the name of the source part,
	/// PRIOR to any optimization.
	/// the content of the part is entirely replaced with the given string content.
	///
	/// the method returns the mPartID of the newly created ( or already existing part ).
	public ushort createNewXMLPart(Part.Type pType, string pNewName, string pContent)
	{
		NStringAdapter mRelNameAdapter = new NStringAdapter(pNewName);
		if (pNewName[0] == '/') mRelNameAdapter = mRelNameAdapter.substr(1, mRelNameAdapter.length() - 1);
		string mRelName = mRelNameAdapter.mString;

		ushort mPartID;
		// An existing part is returned unchanged and pContent is ignored.
		if (searchInParts(mRelName, out mPartID)) {
			return mPartID;
		}

		// create a new part with the given mPartName
		NAXMLPart mNewPart = (NAXMLPart)NAPart.factory(this, mRelName, pType);


		// add it to the package
		ushort mNewPartID;
		mNewPartID = addPart(mNewPart);
		mParts.atIndex(mNewPartID).rename(mRelName);

		mNewPart.copyBufferInMemory(System.Text.Encoding.UTF8.GetBytes(pContent), (uint)System.Text.Encoding.UTF8.GetByteCount(pContent));

		// @CONTENT-TYPE
		// get this package's content types part
		ushort mContentTypesID;
		if (!searchInParts(NAPart.kPartName_ContentTypes, out mContentTypesID)) {
			throw new Exception("ERR_ACCESS_CANNOT_FIND_CONTENT_TYPES_PART");
		}
		((NAContentTypesPart)getPart(mContentTypesID)).registerContentTypeOfPart(mNewPart, pNewName);
		return mNewPartID;
	}
	
	/// creates a new part from a file
	///
	/// this method can be used to create a new part of a given type
	/// from a file. Use this method for non XML file types only. The result
	/// of this method is undefined for XML parts (do not use it).
	///
	/// the parameter pNewName overrides the name of the source part,
	/// PRIOR to any optimization.
	///
	/// the content of the part is entirely replaced with the given data
	///
	/// the method returns the mPartID of the newly created ( or already existing part ).
	public ushort createNewPartFromFile(Part.Type pType, string pNewName, string pFile)
	{
		NStringAdapter mRelNameAdapter = new NStringAdapter(pNewName);
		if (pNewName[0] == '/') mRelNameAdapter = mRelNameAdapter.substr(1, mRelNameAdapter.length() - 1);
		string mRelName = mRelNameAdapter.mString;

		ushort mPartID;
		// An existing part is returned unchanged and the file is not read.
		if (searchInParts(mRelName, out mPartID)) {
			return mPartID;
		}

		// create a new part with the given mPartName
		NAPart mNewPart = NAPart.factory(this, mRelName, pType);


		// add it to the package
		ushort mNewPartID;
		mNewPartID = addPart(mNewPart);
		mParts.atIndex(mNewPartID).rename(mRelName);

		mNewPart.initFromFile(pFile);

		// @CONTENT-TYPE
		// get this package's content types part
		ushort mContentTypesID;
		if (!searchInParts(NAPart.kPartName_ContentTypes, out mContentTypesID)) {
			throw new Exception("ERR_ACCESS_CANNOT_FIND_CONTENT_TYPES_PART");
		}
		((NAContentTypesPart)getPart(mContentTypesID)).registerContentTypeOfPart(mNewPart, pNewName);
		return mNewPartID;
	}

	/// creates a new part from a memory buffer
	///
	/// this method can be used to create a new part of a given type
	/// from a memory buffer. Use this method for non XML file types only. 
	/// The result of this method is undefined for XML parts (do not use it).
	///
	/// the parameter pNewName overrides the name of the source part,
	/// PRIOR to any optimization.
	///
	/// the content of the part is entirely replaced with the given data
	///
	/// the method returns the mPartID of the newly created ( or already existing part ).
	public ushort createNewPartFromBuffer(Part.Type pType, string pNewName, byte[] pBuffer, uint pBufferLength)
	{
		NStringAdapter mRelNameAdapter = new NStringAdapter(pNewName);
		if (pNewName[0] == '/') mRelNameAdapter = mRelNameAdapter.substr(1, mRelNameAdapter.length() - 1);
		string mRelName = mRelNameAdapter.mString;

		ushort mPartID;
		// An existing part is returned unchanged and the buffer is not read.
		if (searchInParts(mRelName, out mPartID)) {
			return mPartID;
		}

		// create a new part with the given mPartName
		NAPart mNewPart = NAPart.factory(this, mRelName, pType);


		// add it to the package
		ushort mNewPartID;
		mNewPartID = addPart(mNewPart);
		mParts.atIndex(mNewPartID).rename(mRelName);

		mNewPart.initFromMemoryBuffer(pBuffer, pBufferLength);

		// @CONTENT-TYPE
		// get this package's content types part
		ushort mContentTypesID;
		if (!searchInParts(NAPart.kPartName_ContentTypes, out mContentTypesID)) {
			throw new Exception("ERR_ACCESS_CANNOT_FIND_CONTENT_TYPES_PART");
		}
		((NAContentTypesPart)getPart(mContentTypesID)).registerContentTypeOfPart(mNewPart, pNewName);
		return mNewPartID;
	}

	public ushort createCoreProperties() {
		ushort mCPPID;

		string mCPPContent = "<?xml version=\"1.0\" encoding=\"utf-8\"?>"
			+"<coreProperties xmlns:dc=\"http://purl.org/dc/elements/1.1/\""
			+   " xmlns:dcterms=\"http://purl.org/dc/terms/\""
			+   " xmlns=\"http://schemas.openxmlformats.org/package/2006/metadata/core-properties\">"
			+"</coreProperties>";

		// Only one core properties part is created. Later calls return the first non-deleted one.
		if (!searchInParts(Part.Type.CoreProperties, out mCPPID))
		{
			NAOPTNormalize mOpts = new NAOPTNormalize();
			string mCPPPartName;
			// The document and page numbers are unused for this type. The name becomes
			// "/Metadata/core.coreprop", or a "_<n>" variant if that name is already used in a
			// reference.
			getNormalizedPartName(mOpts, "core.coreprop", Part.Type.CoreProperties, 0, 0, out mCPPPartName, Image.Format.unknown);
			mCPPID = createNewXMLPart(Part.Type.CoreProperties, mCPPPartName, mCPPContent);
		}
		return mCPPID;
	}

	/// explicitly removed pPart in the actual package
	/// this is not so easy, we can't all the time simply remove them, references
	/// might get hurt!
	///
	/// note: this only marks the part as deleted and does NOT delete the part
	public void deletePart(ushort pID)
	{
		if (pID >= mNumParts) {
			throw new Exception("ERR_ACCESS_PART_ID_OUT_OF_RANGE");
		}
		// The part is only flagged. It stays in mParts so the IDs of later parts never shift.
		// Searches skip it, but getPart still returns it.
		mPartsDeleted.setAtIndex(pID, true);
	}
	
	/// returns a part identified by its packageID
	///
	/// Instead of searching a part by its uri, it makes sense At times to
	/// search parts by their package ID, e.g. if it was found by
	/// searching for a certain package ID within the relationship of mother
	/// thread objects. Since package IDs are implicitly ordered in ascending
	/// order, package IDs can be used to access parts in a package as in an
	/// array.
	///
	/// note 1: the range of package IDs is implicitly limited. The XMLPart
	/// maps package IDs to mTable and mTable has no more than 65536 entries.
	///
	/// note 2: part IDs are NEVER changed after initialization
	public NAPart getPart(ushort pID)
	{
		if (pID >= mNumParts) {
			throw new Exception("ERR_ACCESS_PART_ID_OUT_OF_RANGE");
		}
		// Deleted parts are returned too. Callers that care should check hasPart or mPartsDeleted.
		return mParts.atIndex(pID);
	}

	/// checks for the existance of a part identified by pID and pType
	/// returns true if pID references an existing, not deleted part of the
	/// given type in the XPS-file.
	public bool hasPart(ushort pID, Part.Type pType)
	{
		// The bounds check comes first, so the short-circuit keeps atIndex from being called with
		// an ID that is out of range.
		if ((pID >= mNumParts) || (mPartsDeleted.atIndex(pID)) || (mParts.atIndex(pID).getType() != pType)) {
			return false;
		}
		return true;
	}

	/// re-initializes all parts which have not yet been initialized. This method
	/// increases the performance needed to load an XPS file.
	public void reInitialize()
	{
		for (uint i = 0; i < mNumParts; ++i) {
			if (  !mPartsDeleted.atIndex(i)
				&& !mParts.atIndex(i).isInitialized() ) {
				mParts.atIndex(i).initialize(
					mParts.atIndex(i).mReaderID,
					mParts.atIndex(i).mSourceEncoding,
					mParts.atIndex(i).mDataSource
					);
			}
		}
	}

	/// search within the package for a part with the given name
	/// and store its packageID within "pID" if found. The packageID can be used
	/// to extract the actual part after this method yielded true.
	public bool searchInParts(string pName, out ushort pID)
	{
		return searchInPartsWithTypeHint(Part.Type.Unknown, pName, out pID);
	}

	/// search within the package for a part with the given name
	/// and store its packageID within "mID" if found.
	public bool searchInParts(NAName pName, out ushort mID)
	{
		mID = 0;
		for (uint i = 0; i < mNumParts; ++i) {
			if (!mPartsDeleted.atIndex(i) && pName.compare(mParts.atIndex(i).getName()) ) {
				mID = (ushort)i;
				return true;
			}
		}
		return false;
	}

	/// same as for searchInParts(string,...but both, type and name have to match 
	/// the expectations. type can be NAPart.unknown!
	public bool searchInPartsWithTypeHint(Part.Type pType, string pName, out ushort pID)
	{
		pID = 0;
		uint i;

		// first, normalize the mPartName, such that the string does not have
		// a leading "/"
		NStringAdapter mRelNameAdapter = new NStringAdapter(pName);
		// The leading "/" is stripped from both the query and each part name, so "/Documents/1/x"
		// and "Documents/1/x" match. An empty name throws here on the index access.
		if (pName[0] == '/') mRelNameAdapter = mRelNameAdapter.substr(1, mRelNameAdapter.length() - 1);

		for (i = 0; i < mNumParts; ++i) {
			if (!mPartsDeleted.atIndex(i)) {
				if (  ((pType == Part.Type.Unknown)
					|| (mParts.atIndex(i).getType() == pType))
				   ) {

					NStringAdapter mPartNameAdapter = new NStringAdapter(mParts.atIndex(i).getName());
					if (mParts.atIndex(i).getName()[0] == '/') mPartNameAdapter = mPartNameAdapter.substr(1, mPartNameAdapter.length() - 1);

					if (mRelNameAdapter.mString == mPartNameAdapter.mString) {
						pID = (ushort)i;
						return true;
					}
				}
			}
		}
		return false;
	}

	/// search within the package for the first part of a given type. The
	/// type of the part is stored within the Part class and will be initialized
	/// when createRootPart is called. If mType is NAPart::unknown, the method
	/// returns false.
	public bool searchInParts(Part.Type pType, out ushort mID)
	{
		mID = 0;

		for (uint i = 0; i < mNumParts; ++i) {
			if (!mPartsDeleted.atIndex(i) && (mParts.atIndex(i).getType() == pType) ) {
				mID = (ushort)i;
				return true;
			}
		}
		return false;
	}

	/// search within all package parts if anyone contains "pObject". The reason
	/// for searching an object within the package rather than within a part
	/// (namely the relationship part) is, that not every part in the package
	/// marks a start node of a relationship. Image resources, for example, do
	/// not specify a relationship to any other part. Instead, many parts may
	/// reference an image (shared resource). The way to find out about this
	/// is by iterating through all parts and look, which part's protocol tree
	/// references the object. pObject must be allocated after this object has
	/// been initialized (i.e. its package has returned from method initialize).
	///
	/// NOTE: THIS METHOD SHOULD ONLY BE USED WITH SHARED RESOURCES. object IDs
	/// are not used and are not applicable aacross resources!
	public bool searchInParts(NAXBase pObject, out ushort mID)
	{
		mID = 0;
		for (uint i = 0; i < mNumParts; ++i) {
			if (!mPartsDeleted.atIndex(i) && mParts.atIndex(i).contains(pObject)) {
				mID = (ushort)i;
				return true;
			}
		}
		return false;
	}
	
	/// same as for NAXMLPackage::searchInParts(NAXBase* pObject), but both,
	/// type and object have to match the expectations. type can be NAPart::unknown!
	public bool searchInPartsWithTypeHint(Part.Type pType, NAXBase pObject, out ushort mID)
	{
		mID = 0;
		for (uint i = 0; i < mNumParts; ++i) {
			if (!mPartsDeleted.atIndex(i) && ((mParts.atIndex(i).getType() == pType) && mParts.atIndex(i).contains(pObject))) {
				mID = (ushort)i;
				return true;
			}
		}
		return false;
	}
	
	/// same as for NAXMLPackage::searchInParts(ushort pType, ...), but both,
	/// types and names have to match the expectations. type can be NAPart::unknown!
	public bool searchInPartsWithTypeHint(Part.Type pType, NAName pName, out ushort mID)
	{
		mID = 0;

		// An unspecific resource search tries images first, so an image wins over an earlier
		// non-image part with the same name.
		if (pType == Part.Type.UnknownResource) {
			// do this search only if the client has not been too explicit about the
			// data type he is searching!
			if (searchInPartsWithTypeHint(Part.Type.Image, pName, out mID))
				return true;
		}

		// allow search for the first matching name
		if ((pType == Part.Type.UnknownResource) || (pType == Part.Type.Unknown)) {
			// Unknown types match by name alone, and the first non-deleted part in ID order wins.
			return searchInParts(pName, out mID);
		}

		for (uint i = 0; i < mNumParts; ++i) {
			if (!mPartsDeleted.atIndex(i) && ((mParts.atIndex(i).getType() == pType) && pName.compare(mParts.atIndex(i).getName()) )) {
				mID = (ushort)i;
				return true;
			}
		}
		return false;
	}
	
	/// searches for a relationship part with the given mSourceID
	///
	/// NOTE: the current base implementation limits the number of
	/// relationship parts per package to 1! Attempts for finding partial
	/// relationship IDs do not always succeed!!
	public bool searchRelationship(ushort mSourceID, out ushort mID)
	{
		mID = 0;
		for (uint i = 0; i < mNumParts; ++i) {
			// Relationship parts are checked in ID order, and the first one that has mSourceID
			// wins.
			if (!mPartsDeleted.atIndex(i) && (mParts.atIndex(i).getType() == Part.Type.Relationship)) {
				NARelationship mRelPart = (NARelationship)mParts.atIndex(i);
				if (mRelPart.hasSourceRelationship(mSourceID)) {
					mID = (ushort)i;
					return true;
				}
			}
		}
		return false;
	}
	
	/// queries the type of the part with the given file name from this package's content types part.
	public Part.Type getPartType(string pName)
	{
		ushort mContentTypesID;
		if (!searchInParts(Part.Type.ContentTypes, out mContentTypesID)) {
			throw new Exception("ERR_ACCESS_CANNOT_FIND_CONTENT_TYPES_PART");
		}
		NAContentTypesPart mContentTypesPart = (NAContentTypesPart)getPart(mContentTypesID);
		return mContentTypesPart.getPartType(pName);
	}



	


	// write, xml, and other methods


	/// accepts the package visitor and lets this visitor
	/// visit all parts of the package. Constructors and
	/// accept methods in all user defined derivations of XMLPackage
	/// call this method.
	///
	/// because of the separation between Packages and Visitors, this
	/// approach does not depend on a specific package.
	public void accept(NAPackageVisitor pVisitor)
	{
		uint i;

		for (i = 0; i < mNumParts; ++i) {
			// Deleted parts and null slots are not visited, so the writer never emits them.
			if (!mPartsDeleted.atIndex(i) && (mParts.atIndex(i) != null)) {
				mParts.atIndex(i).accept(pVisitor);
			}
		}
	}

	public void getPackageList(NVector<ushort> pList)
	{
		uint i;

		for (i = 0; i < mNumParts; ++i) {
			// Only live parts are listed, so the result can have gaps in the IDs.
			if (!mPartsDeleted.atIndex(i) && (mParts.atIndex(i) != null)) {
				pList.push_back(mParts.atIndex(i).getPackageID());
			}
		}

	}


	/// accepts the document visitor and lets ths visitor visit all pages
	/// of the document identified by lDocID of the package.
	///
	/// because of the separation between Packages and Visitors, this
	/// approach does not depend on a specific package.
	public void accept(NADocumentVisitor pVisitor, ushort lDocID)
	{
		NAFixedDocumentPart mDocumentPart = (NAFixedDocumentPart)getPart(lDocID);
		mDocumentPart.accept(pVisitor);
	}

	/// accepts the page visitor and lets ths visitor visit page content
	/// of the page identified by lPageID of the package.
	///
	/// because of the separation between Packages and Visitors, this
	/// approach does not depend on a specific package.
	public void accept(NAPageVisitor pVisitor, ushort lPageID)
	{
		NAFixedPagePart mPageContentPart = (NAFixedPagePart)getPart(lPageID);
		mPageContentPart.accept(pVisitor);
	}

	/// returns the next highest postfix for all resources in the document with
	/// a free version postfix.
	public uint getUsableResourcePostfix()
	{
		// Postfixes are tried from 1 upward. The method throws once 999999 has been tried without
		// a result.
		for (uint postfix = 1; postfix < 1000000; ++postfix) {
			string mPostfix = NAPart.getVersionedPostfix(postfix);

			bool mIsTaken = true;
			for (uint i = 0; i < mNumParts; ++i) {
				if (  !mPartsDeleted.atIndex(i)
					&& (mParts.atIndex(i) != null)
					&& NAPart.checkVersionedNameForPart(mParts.atIndex(i).getName(), mPostfix) ) {
					mIsTaken = false;
					break;
				}
			}
			if (mIsTaken) return postfix;
		}

		// could not find an open posfix, it there are more than
		// a million such resources in a document, then don't do anything.
		throw new Exception("ERR_INTERNAL_OVERFLOW");
	}
	
	/// normalizes a part name
	///
	/// this is a utility method for all cores external to the access layer
	/// let them normalize part names in the XPS package prior to calling
	/// method addPart.
	///
	/// The name is changed according to the absolute URIs scheme specification
	/// @verbatim
	/// Documents/"pDocNum"/Pages/"pPageFilename"
	/// Documents/"pDocNum"/Resources/"pResourceFilename"
	/// Documents/"pDocNum"/Metadata/"pResourceFilename"
	/// Documents/"pDocNum"/FixedDocument.fdoc
	/// Documents/"pDocNum"/Content/"pResourceFilename"
	/// @endverbatim
	///
	/// name: the name of the object prior to normalization.
	///
	/// docnum: the document number prior to normalization, which is the same
	/// number as it appears in a URI path of any part within the document,
	/// except for the document specific part itself.
	///
	/// pagenum: see docnum.
	public static void getNormalizedPartName(NAOPTNormalize pOpt, string pNameString, Part.Type pType, uint pDocNum, uint pPageNum, out string pNormalizedName, Image.Format pImageFormatHint = Image.Format.unknown)
	{
		// extract filename+extension from name
		NStringAdapter mInputName = new NStringAdapter();
		mInputName.mString = pNameString;
		// Only the last path segment is kept. For a FixedPage with docnum 0,
		// "/Documents/3/Pages/2.fpage" becomes "/Documents/1/Pages/2.fpage".
		int k = mInputName.rfind("/");

		NStringAdapter mNormalizeSource;
		if (k != mInputName.npos()) {
			mNormalizeSource = mInputName.substr(k + 1, mInputName.length() - k - 1);
		} else {
			mNormalizeSource = mInputName;
		}

		NStringAdapter mDocNumString = new NStringAdapter();
		// pDocNum and pPageNum are zero-based, but the names they produce are one-based. Doc 0
		// gives "Documents/1".
		mDocNumString.fromUInt32(pDocNum + 1);

		NStringAdapter mPageNumString = new NStringAdapter();
		mPageNumString.fromUInt32(pPageNum + 1);

		switch (pType) {
			case Part.Type.FixedPage:
			pNormalizedName = "/Documents/";
			pNormalizedName += mDocNumString.mString;
			pNormalizedName += "/Pages/";
			pNormalizedName += mNormalizeSource.mString;
			break;
		case Part.Type.FixedDocument:
			pNormalizedName = "/Documents/";
			pNormalizedName += mDocNumString.mString;
			pNormalizedName += "/FixedDocument.fdoc";
			break;
		case Part.Type.Thumbnail:
			pNormalizedName = "/Documents/";
			pNormalizedName += mDocNumString.mString;
			pNormalizedName += "/Metadata/";
			pNormalizedName += mNormalizeSource.mString;
			break;
		case Part.Type.Image:
			// A format hint replaces the extension, or appends one if the name has no dot.
			// "photo.bmp" with a jpeg hint becomes "photo.jpg".
			if (pImageFormatHint != Image.Format.unknown) {
				k = mNormalizeSource.rfind(".");
				string mReplacedSource = mNormalizeSource.mString;
				if (k != mNormalizeSource.npos()) {
					mReplacedSource = mNormalizeSource.substr(0, k).mString;
				}
				switch (pImageFormatHint) {
					case Image.Format.tiff:
						mNormalizeSource.mString = mReplacedSource + ".tif";
						break;
					case Image.Format.jpeg:
						mNormalizeSource.mString = mReplacedSource + ".jpg";
						break;
					case Image.Format.hdphoto:
						mNormalizeSource.mString = mReplacedSource + ".wdp";
						break;
					case Image.Format.png:
						mNormalizeSource.mString = mReplacedSource + ".png";
						break;
					default:
						break;
				}
			}
			pNormalizedName = "/Documents/";
			pNormalizedName += mDocNumString.mString;
			pNormalizedName += "/Resources/Images/";
			if (pOpt.mResourcePostfix != 0) {
				string mVersionedPostfix = NAPart.getVersionedPostfix(pOpt.mResourcePostfix);
				string mNormalized;
				NAPart.getVersionedNameForPart(mNormalizeSource.mString, out mNormalized, mVersionedPostfix);
				pNormalizedName += mNormalized;
			} else {
				pNormalizedName += mNormalizeSource.mString;
			}
			break;
		case Part.Type.Font:
			pNormalizedName = "";
			// With package-wide fonts the name starts at the root, as in "/Resources/Fonts/a.ttf".
			if (!pOpt.mMoveFontsPackageWide) {
				pNormalizedName = "/Documents/";
				pNormalizedName += mDocNumString.mString;
			}
			pNormalizedName += "/Resources/Fonts/";
			if (pOpt.mResourcePostfix != 0 && !NAFontPart.isObfuscateName(mInputName.mString)) {
				string mVersionedPostfix = NAPart.getVersionedPostfix(pOpt.mResourcePostfix);
				string mNormalized;
				NAPart.getVersionedNameForPart(mNormalizeSource.mString, out mNormalized, mVersionedPostfix);
				pNormalizedName += mNormalized;
			} else {
				pNormalizedName += mNormalizeSource.mString;
			}
			break;
		case Part.Type.PrintTicket:
			pNormalizedName = "/Documents/";
			pNormalizedName += mDocNumString.mString;
			pNormalizedName += "/Metadata/";
			if (pOpt.mResourcePostfix != 0) {
				string mVersionedPostfix = NAPart.getVersionedPostfix(pOpt.mResourcePostfix);
				string mNormalized;
				NAPart.getVersionedNameForPart(mNormalizeSource.mString, out mNormalized, mVersionedPostfix);
				pNormalizedName += mNormalized;
			} else {
				pNormalizedName += mNormalizeSource.mString;
			}
			break;
		case Part.Type.UnknownResource:
			pNormalizedName = "/Documents/";
			pNormalizedName += mDocNumString.mString;
			pNormalizedName += "/Resources/";
			if (pOpt.mResourcePostfix != 0) {
				string mVersionedPostfix = NAPart.getVersionedPostfix(pOpt.mResourcePostfix);
				string mNormalized;
				NAPart.getVersionedNameForPart(mNormalizeSource.mString, out mNormalized, mVersionedPostfix);
				pNormalizedName += mNormalized;
			} else {
				pNormalizedName += mNormalizeSource.mString;
			}
			break;
		case Part.Type.StoryFragments:
			//Documents/mDocNum+"/Structure/Fragments/"+mPageNum+".frag"
			pNormalizedName = "/Documents/";
			pNormalizedName += mDocNumString.mString;
			pNormalizedName += "/Structure/Fragments/";
			pNormalizedName += mPageNumString.mString;
			pNormalizedName += ".frag";
			break;
		case Part.Type.DocumentStructure:
			//Documents/mDocNum+"/Structure/"+filename.extension;
			pNormalizedName = "/Documents/";
			pNormalizedName += mDocNumString.mString;
			pNormalizedName += "/Structure/";
			pNormalizedName += mNormalizeSource.mString;
			break;
		case Part.Type.ResourceDictionary:
			//Documents/mDocNum+"/Structure/"+filename.extension;
			pNormalizedName = "/Documents/";
			pNormalizedName += mDocNumString.mString;
			pNormalizedName += "/Structure/";
			pNormalizedName += mNormalizeSource.mString;
			break;
		case Part.Type.ColorProfile:
			//Documents/mDocNum+"/Metadata/"+filename.extension;
			pNormalizedName = "/Documents/";
			pNormalizedName += mDocNumString.mString;
			pNormalizedName += "/Metadata/";
			pNormalizedName += mNormalizeSource.mString;
			break;
		case Part.Type.CoreProperties:
			//Metadata/filename.extension;
			pNormalizedName = "/Metadata/";
			pNormalizedName += mNormalizeSource.mString;
			break;
		default:
			//Documents/mDocNum+"/Other/"+filename.extension;
			pNormalizedName = "/Documents/";
			pNormalizedName += mDocNumString.mString;
			pNormalizedName += "/Other/";
			pNormalizedName += mNormalizeSource.mString;
			break;
		}

		// If the name is already used in a reference, "_0" through "_99999" is inserted before the
		// extension until a free name is found. "/Documents/1/Pages/2.fpage" becomes
		// "/Documents/1/Pages/2_0.fpage". If every candidate is taken, the name stays as it is.
		if (!pOpt.isNotUsedInReference(pNormalizedName)) {
			if (pType == Part.Type.Font && NAFontPart.isObfuscateName(mInputName.mString)) {
				return;
			}
			NStringAdapter mExtension = new NStringAdapter();
			mExtension.initWithString(pNormalizedName);
			k = mExtension.rfind(".");
			for (uint i = 0; i < 100000; ++i) {
				// try postfixing name with "_<number>" prior to extension.
				NStringAdapter mRenamedString = new NStringAdapter();
				mRenamedString.initWithString(pNormalizedName);
				NStringStream mName = new NStringStream();
				mName.write("_");
				mName.write(i);
				mRenamedString.insert(k, mName.getUTF8String());
				if (pOpt.isNotUsedInReference(mRenamedString.mString)) {
					pNormalizedName = mRenamedString.mString;
					return;
				}
			}
		}
	}
	
	/// normalizes a relationship part's name
	///
	/// this is a separate method because relationship parts use different
	/// paths. If the part is related directly to the fixed document sequence,
	/// its name has the following format: "/_rels/.rels". Otherwise names
	/// have the following format: "/Documents/1/Pages/_rels/1.xps.rels"
	public static void getNormalizedRelationshipName(string pNameString, Part.Type pSourceType, uint pDocNum, out string pNormalizedName)
	{
		// extract filename+extension from name
		NStringAdapter mInputName = new NStringAdapter();
		mInputName.mString = pNameString;
		int k = mInputName.rfind("/");
		NStringAdapter mNormalizeSource;
		if (k != mInputName.npos()) {
			mNormalizeSource = mInputName.substr(k + 1, mInputName.length() - k - 1);
		} else {
			mNormalizeSource = mInputName;
		}

		NStringAdapter mDocNumString = new NStringAdapter();
		mDocNumString.fromUInt32(pDocNum + 1);

		switch (pSourceType) {
		case Part.Type.FixedPage:
			pNormalizedName = "/Documents/";
			pNormalizedName += mDocNumString.mString;
			pNormalizedName += "/Pages/_rels/";
			pNormalizedName += mNormalizeSource.mString;
			break;
		case Part.Type.FixedDocument:
			pNormalizedName = "/Documents/";
			pNormalizedName += mDocNumString.mString;
			pNormalizedName += "/_rels/";
			pNormalizedName += "FixedDocument.fdoc.rels";
			break;
		default:
			// Other source types keep the full input name, not only its last segment.
			pNormalizedName = mInputName.mString;
			break;
		}
	}

	/// creates a new package
	///
	/// the package gets an NAPackageCreator as its source. If pName is empty,
	/// the standard file name "Untitled.xps" is used.
	public static NAPackage createPackage(bool pCreateEmptyDocument, string pName)
	{
		// create Package
		NAPackage mPackage = new NAPackage();
		if (mPackage == null) {
			throw new Exception("ERR_OUT_OF_MEMORY");
		}

		// create Creator
		string mDefaultName = "Untitled.xps";
		NAPackageCreator mCreator;
		// An empty pName falls back to "Untitled.xps".
		if (pName != "") {
			mCreator = new NAPackageCreator(mPackage, pCreateEmptyDocument, pName);
		} else {
			mCreator = new NAPackageCreator(mPackage, pCreateEmptyDocument, mDefaultName);
		}
		if (mCreator == null) {
			throw new Exception("ERR_OUT_OF_MEMORY");
		}
		// The source is attached before initialize runs, so the creator can already reach it
		// through the package.
		mPackage.giveSource(mCreator);

		mCreator.initialize();
		return mPackage;
	}
	
	/// writes the package in memory to the file specified by the pName parameter.
	///
	/// this method creates a new package source of type NAPackageWriter, which filters
	/// the parts in the package while writing these parts into the output stream and in
	/// addition to the Visitor interface calls the methods. It is then asked to visit
	/// all parts of the package and their members to write the entire package into the
	/// file specified by the pName argument. The pName argument may be any string
	/// containing a fully qualified, absolute path for the file to write. pName must
	/// not contain any file system specific elements such as wildcards.
	public bool writePackageToFile(string pName)
	{
		NProgressReporter mReporter = new NProgressReporter();
		NAPackageWriteVisitor mVisitor = new NAPackageWriteVisitor(mReporter, this, pName);
		accept(mVisitor);
		mVisitor.close();
		return true;
	}
	
	/// writes the package in memory to the buffer pBuffer of size pBufSize.
	///
	/// a package write visitor is asked to visit all parts of the package and
	/// their members to write the entire package into the buffer. pFileSize
	/// receives the size of the written package; the method returns false if
	/// the buffer was too small.
	public bool writePackageToBuffer(byte[] pBuffer, uint pBufSize, out uint pFileSize)
	{
		pFileSize = 0;
		NProgressReporter mReporter = new NProgressReporter();
		NAPackageWriteVisitor mVisitor = new NAPackageWriteVisitor(mReporter, this, pBuffer, pBufSize);
		accept(mVisitor);
		mVisitor.close();
		pFileSize = mVisitor.mFileSize;
		// pFileSize always receives the size the write produced. A false result means pBufSize was
		// smaller than that.
		return pBufSize >= pFileSize;
	}
	
	/// adds document pDocument to this package
	public void addDocument(NAFixedDocumentPart pDocument, NProgressReporter pReporter)
	{
		NAOPTNormalize mOptions = new NAOPTNormalize();
		NADocumentMergeVisitor mVisitor = new NADocumentMergeVisitor(pReporter, mOptions, pDocument.getPackageID(), this);
		pDocument.getPackage().accept(mVisitor, (ushort)pDocument.getPackageID());
		reInitialize();
	}
	
	/// gets a document's fixed document part from within mPartID
	public NAFixedDocumentPart getDocument(uint pDocumentNumber)
	{
		NAFixedDocumentSequencePart mSequencePart = getFixedDocumentSequence();
		// pDocumentNumber is resolved by the sequence part into a package ID. getPart throws if
		// that ID is out of range.
		NAPart mPart = getPart(mSequencePart.getPartIDForDocument(pDocumentNumber));
		return (NAFixedDocumentPart)mPart;
	}
	
	public static NAPackage importPackageFromPDF(string pFileName)
	{
		PDFRenderer mRenderer = new PDFRenderer(pFileName);
		NAXXPSPainter mPainter = new NAXXPSPainter();
		mRenderer.render(mPainter);
		return mPainter.mPackage;
	}
	
	/// read a package from file
	///
	/// before the constructor of this class is actually called, the real
	/// implementation a user would like to use for package and part classes is created
	/// through the bootstrapper and the file is copied to the memory.
	/// The file that is used by APackage may be different than the actual pFileName
	/// or the memory may have been copied from a different source.
	/// pFileName may not actually be identical to ANFile::getFilename().
	public static NAPackage readPackageFromFile(string pFileName)
	{
		// files below 500 MB are read from a memory buffer
		uint mFileSize = NFile.getFileSizeOf(pFileName);
		// Files under 524288000 bytes (500 MiB) are loaded completely into memory. Larger ones are
		// read through a file-based reader.
		if (mFileSize < 500 * 1024 * 1024) {
			byte[] mBuffer = new byte[mFileSize];
			NFile.copyFileToBuffer(pFileName, mBuffer, mFileSize);
			return readPackageFromBuffer(pFileName, mBuffer, mFileSize);
		}

		// create Package
		NAPackage mPackage = new NAPackage();
		if (mPackage == null) {
			throw new Exception("ERR_OUT_OF_MEMORY");
		}

		// create Reader
		NAPackageReader mReader = new NAPackageReader(mPackage, pFileName);
		if (mReader == null) {
			throw new Exception("ERR_OUT_OF_MEMORY");
		}
		mPackage.giveSource(mReader);

		// Any reader failure is replaced by ERR_INIT_PARSE_ERROR, so the original exception's
		// details are lost.
		try {
			mReader.initialize();
		} catch (Exception) {
			throw new Exception("ERR_INIT_PARSE_ERROR");
		}
		return mPackage;
	}
	
	public static NAPackage readPackageFromBuffer(string pFileName, byte[] mBuffer, uint mSize)
	{
		// create Package
		NAPackage mPackage = new NAPackage();
		if (mPackage == null) {
			throw new Exception("ERR_OUT_OF_MEMORY");
		}

		// create Reader
		NAPackageReader mReader = new NAPackageReader(mPackage, pFileName, mBuffer, mSize);
		if (mReader == null) {
			throw new Exception("ERR_OUT_OF_MEMORY");
		}
		mPackage.giveSource(mReader);

		// Any reader failure is replaced by ERR_INIT_PARSE_ERROR.
		try {
			mReader.initialize();
		} catch (Exception) {
			throw new Exception("ERR_INIT_PARSE_ERROR");
		}

		return mPackage;
	}

	public uint exportToPDF(string pFileName, NAProgressReporter pReporter, NMapStringString pMap)
	{
		throw new Exception("ERR_GENERIC_ERROR");
	}

	public uint exportToPDF(byte[] pBuffer, uint pBufSize, out uint pPDFSize, NAProgressReporter pReporter, NMapStringString pMap)
	{
		throw new Exception("ERR_GENERIC_ERROR");
	}

	/// export an XPS file to a PDF stream. the conversion process is
	/// "in core", i.e. this method runs through the XPS document sequence
	/// and therefore generates the pdf formatted document from scratch.
	///
	/// Mostly, callers would expect to receive feedback about the
	/// conversion process. This is possible because pReporter is a class
	/// that can be sub-classed and might implement messages concerned with
	/// the conversion progress.
	public uint exportToPDFWithBackend(NOutputStream pStream, NAProgressReporter pReporter, bool pDeflateStreams)
	{
		PDFPainter mPainter = new PDFPainter(pStream, pDeflateStreams);
		NAXVisitorRendererWithBackend mRenderer = new NAXVisitorRendererWithBackend(mPainter, this);

		uint i;
		// The document count is read again on each pass, so the sequence is looked up once per
		// document.
		for (i = 0; i < getFixedDocumentSequence().getNumberOfDocuments(); ++i) {
			NAFixedDocumentPart mDocument = getDocument((uint)i);
			for (uint j = 0; j < mDocument.getNumberOfPages(); ++j) {
				// Progress restarts for each document. Page 3 of 4 (j = 3) reports 3*100/4 = 75. A
				// document with no pages never enters the loop, so there is no division by zero.
				pReporter.setProgress(j * 100 / mDocument.getNumberOfPages());
				NAFixedPagePart mPage = (NAFixedPagePart)getPart(mDocument.getPartIDForPage(j));
				mRenderer.renderPage(mPage, false);
			}
		}
		mPainter.close();
		pReporter.setProgress(100);
		return 0;
	}

	// -------- utility methods

	/// we reconstruct a link within this package from a given string. still
	/// have to worry about the actual interfaces that might be used by the mother
	/// application, so this is for the core as well as for experimenting reasons
	/// and might be changed at every time without notice.
	///
	/// has three input values and three output values. Everything else is
	/// assumed to be the predecessor of the other input values, such that
	/// - only a string needs to be specified (LinkTarget-String or Hyperlink-string)
	///   and in the case of the first string type, the position right after the #
	///   is expected to the beginning the name of the LinkTarget within the string.
	/// - i.e. LinkTarget-String is expected to look like
	///   /Documents/1/FixedDocument.fdoc#start --> only string needed
	/// - all the other inputs are not considered in this case. Normalization is
	///   taken care of by this method automatically.
	/// - in the case of Hyperlink-Strings, pDocID = 0 has to be set prior to calling
	///   this method.
	/// - method returns true on succes and false on failure
	///   in both, pDocID and pPageID, 0 means we could not resolve the string.
	/// - pLinkString contains the mName of the LinkTarget after this call on success
	/// - normalization is used at all time, path normalization to source URIs in
	///   Hyperlink-strings as well as access to the result pageID information
	public bool resolveLink(string pString, out ushort pDocID, out ushort pPageID, out string pLinkString )
	{
		// All outputs start at 0 or "" so that every early return leaves defined values.
		pDocID = 0;
		pLinkString = "";
		pPageID = 0;

		NStringAdapter mInputString = new NStringAdapter();
		mInputString.initWithString(pString);

		NStringAdapter mSource = new NStringAdapter();
		mSource.initWithString(pString);

		NStringAdapter mRefURIString = new NStringAdapter();
		mRefURIString.initWithString(pString);

		// do not do this unless its necessary!
		if (mInputString.find("#") != 0) {
			mRefURIString = mRefURIString.substr(mRefURIString.find("#") + 1, mRefURIString.length() - mRefURIString.find("#") - 1);
			mSource = mSource.substr(0, mSource.find("#"));

			// normalize path. get the mPartID of the document structure part
			ushort lPartID = 0;
			if (!searchInParts(Part.Type.DocumentStructure, out lPartID)) {
				throw new Exception("ERR_ACCESS_PART_NOT_FOUND");
			}
			NAPart rels = getPart(lPartID);

			// get the normalized path for the resource
			string normalized_name = NAName.getAbsoluteName(rels.getName(), mSource.mString, false);

			// search for the part that contains the document structure
			// its expected to be of the correct type now.
			if (!searchInParts(normalized_name, out pDocID)) {
				throw new Exception("ERR_ACCESS_PART_NOT_FOUND");
			}
		} else if (pDocID == 0 ) {
			// source part was not explicitly specified in pString, in this case, we
			// expect the document has to be specified
			return false;
		}

		// get fixed document
		NAFixedDocumentPart pFDocPart = (NAFixedDocumentPart)getPart(pDocID);

		// get the document structure for the referenced document
		NAXFixedDocument fixedDocument = pFDocPart.getFixedDocument();

		// get number of structures
		uint numStructures = fixedDocument.getNumPageContent();

		// check if there are any page structures
		if (numStructures==0) {
			return false;
		}

		// iterate trough all page structures
		XMLNavigator navigator_child = fixedDocument.getPageContent(0).mNav;
		do {
			if (navigator_child.getName().compare(DravoTiaObjects.NXType.xPageContent)) {
				NAXPageContent pageContent = new NAXPageContent(navigator_child);

				// check if main structure contains link targets
				if (pageContent.getNumPageContentLinkTargets()==0) continue;

				// mLinkTargets must be the first child
				// get link targets container
				NAXCP_LinkTargets linkTargets = pageContent.getPageContentLinkTargets(0);

				// check if there are any link targets
				if (linkTargets.getNumLinkTarget()==0) continue;

				// mLinkTargets must be the first child
				XMLNavigator navigator_grandChild = linkTargets.getLinkTarget(0).mNav;
				do {
					if (navigator_grandChild.getName().compare(DravoTiaObjects.NXType.xLinkTarget)) {
						NAXLinkTarget linkTarget = new NAXLinkTarget(navigator_grandChild);
						// check if name equals queried name
						if (linkTarget.getName() == mRefURIString.mString) {
							// return source of PageContent belonging to queried Linktarget
							NAName mP2 = new NAName(pFDocPart.mName, pageContent.mNav.getAttributeValue("Source"), false);
							// The result is ignored. If the Source page is not found, pPageID is 0
							// while the method still returns true.
							searchInParts(mP2, out pPageID);
							pLinkString = mRefURIString.mString;
							return true;
						}
					}
				} while (navigator_grandChild.toSibling());
			}
		} while (navigator_child.toSibling());
		return false;
	}

	public NAFontPart getFontPart(NAXGlyphs pObject)
	{
		string mFontUri = pObject.getFontUri();

		ushort mFontPartID;
		NAPart mPart;
		if (!searchInPartsWithTypeHint(Part.Type.Font, mFontUri, out mFontPartID) && !searchInParts(mFontUri, out mFontPartID) ) {
		// the "documents/1" would need to be proper normalized from this object,
		// we should have a funcion in NAXGlyphs
				mPart = getPart(mFontPartID);
				mFontUri = NAName.getAbsoluteName(mPart.getName(), pObject.getFontUri(), false);
				if (!searchInParts(mFontUri, out mFontPartID)) {
					throw new Exception("ERR_ACCESS_PART_NOT_FOUND");
				}
		}
		mPart = getPart(mFontPartID);
		NAFontPart mFont = (NAFontPart)mPart;
		return mFont;
	}

	public NAPackageSource mSource;

	/// attribute members

	/// filename of the package. In read access mode, this defaults
	/// to the buffer source. The buffer source itself is set explicitly by callers
	/// when feeding the data through the initFromString method.
	/// in write access mode, the constructor sets its a standard file name
	/// "Untitled.xps", unless it is given a proper name as an argument.
	/// file existance or writability is checked upon file access.
	public string mFileName;

	/// dirty flag for marking the package as not written to file
	/// if anything within the package has changed. The dirty flag is
	/// initially set to true.
	public bool mDirty;

	/// number of parts in this package
	public uint mNumParts;

	/// vector of parts in this package
	/// contains mNumParts entries.
	/// from that we know the package ID to use for accessing different parts
	/// of the package.
	public NVector<NAPart> mParts = new NVector<NAPart>();


	/// member indicating to the writer whether or not a part hav been deleted
	public NVector<bool> mPartsDeleted = new NVector<bool>();
}

} // end of namespace FenbeDor
