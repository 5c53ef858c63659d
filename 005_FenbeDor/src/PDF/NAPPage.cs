/*
 * Typed accessors for the keys of a page dictionary. Type and LastModified are read and written as
 * strings. Parent, Resources, MediaBox, Contents and Group are returned as wrapper objects around
 * a navigator. The getters throw if the key is missing and follow an indirect reference when they
 * meet one. The parameterless createX methods allocate a new object in mNav.mTable and link it by
 * reference, while setX and createX(obj) link an object that already exists. A new page must be
 * set up with initialize before any other accessor is used.
 */
using System;

namespace PDF
{
	/// <summary>
	/// Typed view over a page dictionary. Each accessor wraps mNav in a fresh PDFDictionary, so
	/// nothing is cached between calls and a key written by one call is seen by the next.
	/// </summary>
	internal class NAPPage
	{
		/// <summary>
		/// Positioned on the page dictionary. Its mTable is the object table in which the create
		/// methods allocate new objects.
		/// </summary>
		public PDFNavigator mNav;

		/// <summary>
		/// Builds a separate navigator from pNav instead of keeping pNav itself.
		/// </summary>
		public NAPPage(PDFNavigator pNav)
		{
			this.mNav = new PDFNavigator();
			this.mNav.initWithNavigator(pNav);
		}

		/// <summary>
		/// The navigator is not yet on any object until initialize runs.
		/// </summary>
		public NAPPage()
		{
			this.mNav = new PDFNavigator();
		}

		/// <summary>
		/// A missing Type throws the required-key error; the other keys use optional-key or
		/// key-not-found messages. An indirect value is resolved into pNav itself, and
		/// advanceObjHeader moves past the object header so asString reads the value.
		/// </summary>
		public string getType()
		{
			PDFDictionary dictionary = new PDFDictionary();
			dictionary.initialize(this.mNav);
			PDFNavigator pNav = new PDFNavigator();
			if (!dictionary.getKey("Type", pNav))
			{
				throw new Exception("ERR_PDF_REQUIRED_KEY_NOT_FOUND");
			}
			if (pNav.getType() == PDFObjectType.ePDFIndirectReference)
			{
				PDFIndirectReference pdfindirectReference = new PDFIndirectReference();
				pdfindirectReference.initialize(pNav);
				if (!pdfindirectReference.resolve(pNav))
				{
					throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
				}
				pNav.advanceObjHeader();
			}
			return pNav.asString();
		}

		/// <summary>
		/// Checks only that Type is present, not what it holds.
		/// </summary>
		public bool hasType()
		{
			PDFDictionary dictionary = new PDFDictionary();
			dictionary.initialize(this.mNav);
			PDFNavigator pNav = new PDFNavigator();
			return dictionary.getKey("Type", pNav);
		}

		public bool removeType()
		{
			return true;
		}

		/// <summary>
		/// Writes the string inline under Type, replacing any value already there.
		/// </summary>
		public void setType(string pObject)
		{
			PDFDictionary dictionary = new PDFDictionary();
			dictionary.initialize(this.mNav);
			dictionary.setKey("Type", pObject, true);
		}

		/// <summary>
		/// initialize does not call this; callers pass the type themselves.
		/// </summary>
		public string getDefaultType()
		{
			return "/Page";
		}

		/// <summary>
		/// Same lookup and resolve path as getType, but a missing key throws the optional-key error
		/// instead.
		/// </summary>
		public string getLastModified()
		{
			PDFDictionary dictionary = new PDFDictionary();
			dictionary.initialize(this.mNav);
			PDFNavigator pNav = new PDFNavigator();
			if (!dictionary.getKey("LastModified", pNav))
			{
				throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
			}
			if (pNav.getType() == PDFObjectType.ePDFIndirectReference)
			{
				PDFIndirectReference pdfindirectReference = new PDFIndirectReference();
				pdfindirectReference.initialize(pNav);
				if (!pdfindirectReference.resolve(pNav))
				{
					throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
				}
				pNav.advanceObjHeader();
			}
			return pNav.asString();
		}

		/// <summary>
		/// Checks only that LastModified is present.
		/// </summary>
		public bool hasLastModified()
		{
			PDFDictionary dictionary = new PDFDictionary();
			dictionary.initialize(this.mNav);
			PDFNavigator pNav = new PDFNavigator();
			return dictionary.getKey("LastModified", pNav);
		}

		public bool removeLastModified()
		{
			return true;
		}

		/// <summary>
		/// Writes the string inline under LastModified.
		/// </summary>
		public void setLastModified(string pObject)
		{
			PDFDictionary dictionary = new PDFDictionary();
			dictionary.initialize(this.mNav);
			dictionary.setKey("LastModified", pObject, true);
		}

		/// <summary>
		/// An indirect Parent is resolved into a separate navigator, iNav, and the returned
		/// NAPPageTree wraps that resolved object. A direct value is wrapped as it stands.
		/// </summary>
		public NAPPageTree getParent()
		{
			PDFDictionary dictionary = new PDFDictionary();
			dictionary.initialize(this.mNav);
			PDFNavigator pNav = new PDFNavigator();
			if (!dictionary.getKey("Parent", pNav))
			{
				throw new Exception("ERR_PDF_KEY_NOT_FOUND");
			}
			if (pNav.getType() == PDFObjectType.ePDFIndirectReference)
			{
				PDFIndirectReference pdfindirectReference = new PDFIndirectReference();
				pdfindirectReference.initialize(pNav);
				PDFNavigator iNav = new PDFNavigator();
				if (!pdfindirectReference.resolve(iNav))
				{
					throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
				}
				iNav.advanceObjHeader();
				return new NAPPageTree(iNav);
			}
			return new NAPPageTree(pNav);
		}

		/// <summary>
		/// Checks only that Parent is present, not that it resolves.
		/// </summary>
		public bool hasParent()
		{
			PDFDictionary dictionary = new PDFDictionary();
			dictionary.initialize(this.mNav);
			PDFNavigator pNav = new PDFNavigator();
			return dictionary.getKey("Parent", pNav);
		}

		/// <summary>
		/// Allocates a new object through the page's table and adds Parent as a reference to it,
		/// with the generation always 0. For example, new object 12 gives "12 0 R". Returns a
		/// wrapper around the new object so the caller can fill it in.
		/// </summary>
		public NAPPageTree createParent()
		{
			PDFDictionary dictionary = new PDFDictionary();
			dictionary.initialize(this.mNav);
			PDFNavigator pNav = new PDFNavigator();
			this.mNav.mTable.createObject(pNav);
			string pIndirectReferenceData = pNav.mObjectIdentifier.ToString() + " 0 R";
			dictionary.createKey("Parent", pIndirectReferenceData);
			return new NAPPageTree(pNav);
		}

		/// <summary>
		/// Builds the reference from the tree's own object number and generation, so object 5
		/// generation 2 gives "5 2 R". The tree must already have been allocated, because its
		/// number is read here.
		/// </summary>
		public void setParent(NAPPageTree pObject)
		{
			PDFDictionary dictionary = new PDFDictionary();
			dictionary.initialize(this.mNav);
			string pIndirectReferenceData = pObject.mNav.mObjectIdentifier.ToString() + " " + pObject.mNav.mGenerationNumber.ToString() + " R";
			dictionary.setKey("Parent", pIndirectReferenceData, true);
		}

		/// <summary>
		/// Builds the same reference string as setParent, but adds it with createKey instead of
		/// setKey.
		/// </summary>
		public void createParent(NAPPageTree pObject)
		{
			PDFDictionary dictionary = new PDFDictionary();
			dictionary.initialize(this.mNav);
			string pIndirectReferenceData = pObject.mNav.mObjectIdentifier.ToString() + " " + pObject.mNav.mGenerationNumber.ToString() + " R";
			dictionary.createKey("Parent", pIndirectReferenceData);
		}

		public bool deleteParent()
		{
			return false;
		}

		/// <summary>
		/// Same pattern as getParent: an indirect value is resolved into a separate navigator, and
		/// the result is wrapped as a NAPResource.
		/// </summary>
		public NAPResource getResources()
		{
			PDFDictionary dictionary = new PDFDictionary();
			dictionary.initialize(this.mNav);
			PDFNavigator pNav = new PDFNavigator();
			if (!dictionary.getKey("Resources", pNav))
			{
				throw new Exception("ERR_PDF_KEY_NOT_FOUND");
			}
			if (pNav.getType() == PDFObjectType.ePDFIndirectReference)
			{
				PDFIndirectReference pdfindirectReference = new PDFIndirectReference();
				pdfindirectReference.initialize(pNav);
				PDFNavigator iNav = new PDFNavigator();
				if (!pdfindirectReference.resolve(iNav))
				{
					throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
				}
				iNav.advanceObjHeader();
				return new NAPResource(iNav);
			}
			return new NAPResource(pNav);
		}

		/// <summary>
		/// Checks only that Resources is present.
		/// </summary>
		public bool hasResources()
		{
			PDFDictionary dictionary = new PDFDictionary();
			dictionary.initialize(this.mNav);
			PDFNavigator pNav = new PDFNavigator();
			return dictionary.getKey("Resources", pNav);
		}

		/// <summary>
		/// Allocates a new object for Resources and links it as "id 0 R", following the same steps
		/// as createParent.
		/// </summary>
		public NAPResource createResources()
		{
			PDFDictionary dictionary = new PDFDictionary();
			dictionary.initialize(this.mNav);
			PDFNavigator pNav = new PDFNavigator();
			this.mNav.mTable.createObject(pNav);
			string pIndirectReferenceData = pNav.mObjectIdentifier.ToString() + " 0 R";
			dictionary.createKey("Resources", pIndirectReferenceData);
			return new NAPResource(pNav);
		}

		/// <summary>
		/// Links an existing resource object by its number and generation, replacing any current
		/// value.
		/// </summary>
		public void setResources(NAPResource pObject)
		{
			PDFDictionary dictionary = new PDFDictionary();
			dictionary.initialize(this.mNav);
			string pIndirectReferenceData = pObject.mNav.mObjectIdentifier.ToString() + " " + pObject.mNav.mGenerationNumber.ToString() + " R";
			dictionary.setKey("Resources", pIndirectReferenceData, true);
		}

		/// <summary>
		/// Links an existing resource object with createKey, using the same reference string as
		/// setResources.
		/// </summary>
		public void createResources(NAPResource pObject)
		{
			PDFDictionary dictionary = new PDFDictionary();
			dictionary.initialize(this.mNav);
			string pIndirectReferenceData = pObject.mNav.mObjectIdentifier.ToString() + " " + pObject.mNav.mGenerationNumber.ToString() + " R";
			dictionary.createKey("Resources", pIndirectReferenceData);
		}

		public bool deleteResources()
		{
			return false;
		}

		/// <summary>
		/// MediaBox can be inline or indirect; either way, the navigator handed to NAPRectangle is
		/// positioned on the value itself.
		/// </summary>
		public NAPRectangle getMediaBox()
		{
			PDFDictionary dictionary = new PDFDictionary();
			dictionary.initialize(this.mNav);
			PDFNavigator pNav = new PDFNavigator();
			if (!dictionary.getKey("MediaBox", pNav))
			{
				throw new Exception("ERR_PDF_KEY_NOT_FOUND");
			}
			if (pNav.getType() == PDFObjectType.ePDFIndirectReference)
			{
				PDFIndirectReference pdfindirectReference = new PDFIndirectReference();
				pdfindirectReference.initialize(pNav);
				PDFNavigator iNav = new PDFNavigator();
				if (!pdfindirectReference.resolve(iNav))
				{
					throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
				}
				iNav.advanceObjHeader();
				return new NAPRectangle(iNav);
			}
			return new NAPRectangle(pNav);
		}

		/// <summary>
		/// Checks only that MediaBox is present.
		/// </summary>
		public bool hasMediaBox()
		{
			PDFDictionary dictionary = new PDFDictionary();
			dictionary.initialize(this.mNav);
			PDFNavigator pNav = new PDFNavigator();
			return dictionary.getKey("MediaBox", pNav);
		}

		/// <summary>
		/// Allocates the rectangle as a separate object and stores only a reference to it in
		/// MediaBox.
		/// </summary>
		public NAPRectangle createMediaBox()
		{
			PDFDictionary dictionary = new PDFDictionary();
			dictionary.initialize(this.mNav);
			PDFNavigator pNav = new PDFNavigator();
			this.mNav.mTable.createObject(pNav);
			string pIndirectReferenceData = pNav.mObjectIdentifier.ToString() + " 0 R";
			dictionary.createKey("MediaBox", pIndirectReferenceData);
			return new NAPRectangle(pNav);
		}

		/// <summary>
		/// Links an existing rectangle object by its number and generation, replacing any current
		/// MediaBox.
		/// </summary>
		public void setMediaBox(NAPRectangle pObject)
		{
			PDFDictionary dictionary = new PDFDictionary();
			dictionary.initialize(this.mNav);
			string pIndirectReferenceData = pObject.mNav.mObjectIdentifier.ToString() + " " + pObject.mNav.mGenerationNumber.ToString() + " R";
			dictionary.setKey("MediaBox", pIndirectReferenceData, true);
		}

		public void createMediaBox(NAPRectangle pObject)
		{
			PDFDictionary dictionary = new PDFDictionary();
			dictionary.initialize(this.mNav);
			string pIndirectReferenceData = pObject.mNav.mObjectIdentifier.ToString() + " " + pObject.mNav.mGenerationNumber.ToString() + " R";
			dictionary.createKey("MediaBox", pIndirectReferenceData);
		}

		public bool deleteMediaBox()
		{
			return false;
		}

		/// <summary>
		/// Returns the content stream wrapper, resolving an indirect value first, as getMediaBox
		/// does.
		/// </summary>
		public NAPContentStream getContents()
		{
			PDFDictionary dictionary = new PDFDictionary();
			dictionary.initialize(this.mNav);
			PDFNavigator pNav = new PDFNavigator();
			if (!dictionary.getKey("Contents", pNav))
			{
				throw new Exception("ERR_PDF_KEY_NOT_FOUND");
			}
			if (pNav.getType() == PDFObjectType.ePDFIndirectReference)
			{
				PDFIndirectReference pdfindirectReference = new PDFIndirectReference();
				pdfindirectReference.initialize(pNav);
				PDFNavigator iNav = new PDFNavigator();
				if (!pdfindirectReference.resolve(iNav))
				{
					throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
				}
				iNav.advanceObjHeader();
				return new NAPContentStream(iNav);
			}
			return new NAPContentStream(pNav);
		}

		/// <summary>
		/// Checks only that Contents is present.
		/// </summary>
		public bool hasContents()
		{
			PDFDictionary dictionary = new PDFDictionary();
			dictionary.initialize(this.mNav);
			PDFNavigator pNav = new PDFNavigator();
			return dictionary.getKey("Contents", pNav);
		}

		/// <summary>
		/// Allocates the stream object and links it as "id 0 R" under Contents.
		/// </summary>
		public NAPContentStream createContents()
		{
			PDFDictionary dictionary = new PDFDictionary();
			dictionary.initialize(this.mNav);
			PDFNavigator pNav = new PDFNavigator();
			this.mNav.mTable.createObject(pNav);
			string pIndirectReferenceData = pNav.mObjectIdentifier.ToString() + " 0 R";
			dictionary.createKey("Contents", pIndirectReferenceData);
			return new NAPContentStream(pNav);
		}

		/// <summary>
		/// Links an existing stream by its number and generation with setKey.
		/// </summary>
		public void setContents(NAPContentStream pObject)
		{
			PDFDictionary dictionary = new PDFDictionary();
			dictionary.initialize(this.mNav);
			string pIndirectReferenceData = pObject.mNav.mObjectIdentifier.ToString() + " " + pObject.mNav.mGenerationNumber.ToString() + " R";
			dictionary.setKey("Contents", pIndirectReferenceData, true);
		}

		public void createContents(NAPContentStream pObject)
		{
			PDFDictionary dictionary = new PDFDictionary();
			dictionary.initialize(this.mNav);
			string pIndirectReferenceData = pObject.mNav.mObjectIdentifier.ToString() + " " + pObject.mNav.mGenerationNumber.ToString() + " R";
			dictionary.createKey("Contents", pIndirectReferenceData);
		}

		public bool deleteContents()
		{
			return false;
		}

		/// <summary>
		/// Resolves Group the same way as the other object keys and wraps the result as a
		/// NAPPageGroup.
		/// </summary>
		public NAPPageGroup getGroup()
		{
			PDFDictionary dictionary = new PDFDictionary();
			dictionary.initialize(this.mNav);
			PDFNavigator pNav = new PDFNavigator();
			if (!dictionary.getKey("Group", pNav))
			{
				throw new Exception("ERR_PDF_KEY_NOT_FOUND");
			}
			if (pNav.getType() == PDFObjectType.ePDFIndirectReference)
			{
				PDFIndirectReference pdfindirectReference = new PDFIndirectReference();
				pdfindirectReference.initialize(pNav);
				PDFNavigator iNav = new PDFNavigator();
				if (!pdfindirectReference.resolve(iNav))
				{
					throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
				}
				iNav.advanceObjHeader();
				return new NAPPageGroup(iNav);
			}
			return new NAPPageGroup(pNav);
		}

		/// <summary>
		/// Checks only that Group is present.
		/// </summary>
		public bool hasGroup()
		{
			PDFDictionary dictionary = new PDFDictionary();
			dictionary.initialize(this.mNav);
			PDFNavigator pNav = new PDFNavigator();
			return dictionary.getKey("Group", pNav);
		}

		/// <summary>
		/// Allocates a new group object and links it as "id 0 R" under Group.
		/// </summary>
		public NAPPageGroup createGroup()
		{
			PDFDictionary dictionary = new PDFDictionary();
			dictionary.initialize(this.mNav);
			PDFNavigator pNav = new PDFNavigator();
			this.mNav.mTable.createObject(pNav);
			string pIndirectReferenceData = pNav.mObjectIdentifier.ToString() + " 0 R";
			dictionary.createKey("Group", pIndirectReferenceData);
			return new NAPPageGroup(pNav);
		}

		/// <summary>
		/// Links an existing group object by its number and generation, replacing any current
		/// Group.
		/// </summary>
		public void setGroup(NAPPageGroup pObject)
		{
			PDFDictionary dictionary = new PDFDictionary();
			dictionary.initialize(this.mNav);
			string pIndirectReferenceData = pObject.mNav.mObjectIdentifier.ToString() + " " + pObject.mNav.mGenerationNumber.ToString() + " R";
			dictionary.setKey("Group", pIndirectReferenceData, true);
		}

		public void createGroup(NAPPageGroup pObject)
		{
			PDFDictionary dictionary = new PDFDictionary();
			dictionary.initialize(this.mNav);
			string pIndirectReferenceData = pObject.mNav.mObjectIdentifier.ToString() + " " + pObject.mNav.mGenerationNumber.ToString() + " R";
			dictionary.createKey("Group", pIndirectReferenceData);
		}

		public bool deleteGroup()
		{
			return false;
		}

		/// <summary>
		/// The order matters: initializeObject must come first, because setType and setParent wrap
		/// mNav as a dictionary. pParent must already hold an object number and generation, because
		/// setParent reads them to build the reference.
		/// </summary>
		public void initialize(string pType, NAPPageTree pParent)
		{
			this.mNav.initializeObject(PDFObjectType.ePDFDictionary);
			this.setType(pType);
			this.setParent(pParent);
		}
	}
}
