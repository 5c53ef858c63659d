/*
 * Represents one named part of a package and tracks where its bytes currently live: in the source
 * package, in a private temporary file, or in memory. Most data operations switch on mDataSource.
 * Loaders such as copyDataToFile, initFromFile and initFromMemoryBuffer move the bytes into the
 * file from getExternalFile and set the source to ExternalFile. The static factory builds the
 * subclass for a part type, the relationship lookups read this part's relationship part to find
 * related parts, and the accept overloads dispatch into the visitor classes.
 */
using System;
using RalleRio;
using NCommon;

namespace FenbeDor
{
	class NAPart
    {
		public static String kPartName_PackageRelationship = "_rels/.rels";
		public static String kPartName_FixedDocumentSequence = "FixedDocumentSequence.fdseq";
		public static String kPartName_FixedDocument = "Documents/1/FixedDocument.fdoc";
		public static String kPartName_ContentTypes = "[Content_Types].xml";
		public static String kPartName_CoreProperties = "core.coreprop";
        /// <summary>
        /// This is the name the part had in the source package. Reads from the source use it, while
        /// rename changes only mName.
        /// </summary>
        public string					mSourceName;
        public UInt16					mPackageID;
        /// <summary>
        /// Path of the temporary file that backs this part. It stays empty until getExternalFile
        /// first creates a name, and removeExternalFile resets it to empty.
        /// </summary>
        public string					mExternalFile;
		public Part.Type				mType;
        public bool						mInitialized;
        public NAPackage				mPackage;
        public string					mName;
		public NCommon.EncodingType		mSourceEncoding;
        public DataSourceType			mDataSource;
        public uint						mReaderID;

		public enum DataSourceType
		{
			None,
			SourcePackage,
			ExternalFile,
			Memory,
		};

        /// <summary>
        /// A new part has no data source, so copyTo and copyDataToFile(String) throw until
        /// initialize or a loader sets one.
        /// </summary>
        public NAPart(NAPackage pPackage, string pName, Part.Type pType)
        {
            mPackage = pPackage;
            mSourceName = pName;
            mName = pName;
			mPackageID = 0;
			mType = pType;
            mInitialized = false;
            mDataSource = DataSourceType.None;
			mReaderID = 0;
			mExternalFile = "";
        }
        /// <summary>
        /// When the object is collected, its temporary file is removed if one was created.
        /// </summary>
        ~NAPart() 
        {
			removeExternalFile();
        }
		public virtual void cleanupCairo()
		{
		}
        public virtual Boolean contains(NAXBase pObject)
        {
            return false;
        }
        /// <summary>
        /// Copies this part's data into pObj and gives pObj the same encoding. Memory data is
        /// serialized with doOut into the buffer that pObj.allocate returns, sized by getLength.
        /// Package or file data is copied into pObj's temporary file, so pObj ends up with the
        /// source ExternalFile.
        /// </summary>
        public void copyTo(NAPart pObj)
        {
            switch(mDataSource)
            {
                case DataSourceType.Memory:
                    {
                        uint len = getLength();
                        NAMemoryOutputStream outputMemoryStream = new NAMemoryOutputStream(pObj.allocate(len), len);
                        doOut(outputMemoryStream);
                        pObj.mSourceEncoding = mSourceEncoding;
                        pObj.mDataSource = DataSourceType.Memory;
                        break;
                    }
                case DataSourceType.SourcePackage:
					mPackage.getSource().copyPartDataToFile(mSourceName, getReaderID(), pObj.getExternalFile());
                    pObj.mSourceEncoding = mSourceEncoding;
                    pObj.mDataSource = DataSourceType.ExternalFile;
                    break;
                case DataSourceType.ExternalFile:
                    NFile.copyFile(getExternalFile(), pObj.getExternalFile());
                    pObj.mSourceEncoding = mSourceEncoding;
                    pObj.mDataSource = DataSourceType.ExternalFile;
                    break;
                default:
                    throw new Exception("ERR_WRITE_CANNOT_DETERMINE_PART_DATA_SOURCE");
            }   
        }
        /// <summary>
        /// Every case only breaks, so this version leaves the part unchanged.
        /// </summary>
        public virtual void copyDataToMemory()
        {
            switch (mDataSource)
            {
				case DataSourceType.None:
				case DataSourceType.ExternalFile:
				case DataSourceType.Memory:
				case DataSourceType.SourcePackage:
					break;
                default: break;
            }
        }
        public Boolean isInMemory()
        {
            return (mDataSource == DataSourceType.Memory);
        }
        /// <summary>
        /// Copies to any file without changing this part's source. Only SourcePackage and
        /// ExternalFile data can be copied; anything else throws.
        /// </summary>
        public void copyDataToFile(String destinationFile)
        {
            switch (mDataSource)
            {
                case DataSourceType.SourcePackage:
                    getPackage().getSource().copyPartDataToFile(mSourceName, getReaderID(), destinationFile);
                    break;
                case DataSourceType.ExternalFile:
                    NFile.copyFile(getExternalFile(), destinationFile);
                    break;
                default:
					throw new Exception("ERR_WRITE_CANNOT_DETERMINE_PART_DATA_SOURCE");
            }
        }
        /// <summary>
        /// Moves the data into this part's own temporary file once. After it sets ExternalFile,
        /// repeat calls return at once.
        /// </summary>
        public void copyDataToFile()
        {
            if(mDataSource == DataSourceType.ExternalFile)
            {
                return;
            }
            getPackage().getSource().copyPartDataToFile(mSourceName, getReaderID(), getExternalFile());
            mDataSource = DataSourceType.ExternalFile;
        }
        /// <summary>
        /// Both loaders copy the given bytes into the temporary file, replacing whatever source was
        /// set before.
        /// </summary>
        public void initFromFile(String pFile)
        {
            NFile.copyFile(pFile, getExternalFile());
            mDataSource = DataSourceType.ExternalFile;
        }
        public void initFromMemoryBuffer(byte[] pBuffer, uint pBufferLength)
        {
            NFile.copyBufferToFile(pBuffer, pBufferLength, getExternalFile());
            mDataSource = DataSourceType.ExternalFile;
        }
        /// <summary>
        /// Strips one leading slash, so /Documents/1/FixedDocument.fdoc becomes
        /// Documents/1/FixedDocument.fdoc. pNewName must not be empty, since index 0 is read.
        /// mSourceName is left unchanged.
        /// </summary>
        public void rename(String pNewName)
        {
            if (pNewName[0] == '/')
            {
                NStringAdapter tempString = new NStringAdapter(pNewName);
                mName = tempString.substr(1, tempString.length() - 1).mString;
            }
            else
            {
                mName = pNewName;
            }
        }
		/// <summary>
		/// Creates a temporary filename on first use and returns the same name afterwards, so every
		/// loader and copy of this part shares one file.
		/// </summary>
		public String getExternalFile()
		{
			if (mExternalFile == "")
			{
				mExternalFile = NFile.getTemporaryFilename();
			}
			return mExternalFile;
		}
		public void removeExternalFile()
		{
			if (mExternalFile != "")
			{
				if (NFile.removeFile(mExternalFile))
				{
					throw new Exception("ERR_ASSERT");
				}
				mExternalFile = "";
			}
		}
        public String getName()
        {
            return mName;
        }
        public String getSourceName()
        {
            return mSourceName;
        }
        /// <summary>
        /// Returns the text after the last slash; for example, Documents/1/Pages/2.fpage gives
        /// 2.fpage.
        /// </summary>
        public String getBaseName()
        {
            NStringAdapter s = new NStringAdapter(mName);
            int pos = s.rfind("/");
            return s.substr(pos + 1, s.length() - pos - 1).mString;
        }
        public Part.Type getType()
        {
            return mType;
        }
        public NAPackage getPackage()
        {
            return mPackage;
        }
        public void setPackageID(UInt16 pID)
        {
            mPackageID = pID;
        }
        public UInt16 getPackageID()
        {
            return mPackageID;
        }
        public uint getReaderID()
        {
            return mReaderID;
        }
        public DataSourceType getDataSource()
        {
            return mDataSource;
        }
        /// <summary>
        /// Records how to read the part: the reader ID passed to the package source, the encoding,
        /// and where the data lives. It also marks the part initialized.
        /// </summary>
        public virtual void initialize(uint pReaderID, NCommon.EncodingType pSourceEncoding, DataSourceType pDataSource)
        {
            mSourceEncoding = pSourceEncoding;
            mDataSource = pDataSource;
            mReaderID = pReaderID;
            mInitialized = true;
        }
        public virtual Boolean isRelationship()
        {
            return false;
        }		
		public Boolean isInitialized()
        {
            return mInitialized;
        }
        /// <summary>
        /// Builds the subclass that matches pType. StoryFragments and DocumentStructure become
        /// plain XML parts, and Unknown, ColorProfile and UnknownResource become plain NAPart
        /// objects. Any type not listed leaves a null and throws ERR_INIT_UNKNOWN_PART. For
        /// PackageRelationship, the name is not passed on.
        /// </summary>
        public static NAPart factory(NAPackage pPackage, String pName, Part.Type pType)
        {
            NAPart a = null;
			switch (pType)
			{
				case Part.Type.Relationship:
					a = NARelationship.factory(pPackage, pName);
					break;
				case Part.Type.PackageRelationship:
					a = NAPackageRelationship.factory(pPackage);
					break;
				case Part.Type.FixedDocumentSequence:					
					a = NAFixedDocumentSequencePart.factory(pPackage, pName);
					break;
				case Part.Type.FixedDocument:
					a = NAFixedDocumentPart.factory(pPackage, pName);
					break;
				case Part.Type.FixedPage:
					a = NAFixedPagePart.factory(pPackage, pName);
					break;
				case Part.Type.Thumbnail:
					a = NAThumbnailPart.factory(pPackage, pName);
					break;
				case Part.Type.CoreProperties:
					a = NACorePropertiesPart.factory(pPackage, pName);
					break;
				case Part.Type.ExtendedProperties:					
					a = NAExtendedPropertiesPart.factory(pPackage, pName);
					break;
				case Part.Type.ContentTypes:
					a = NAContentTypesPart.factory(pPackage, pName);
					break;
				case Part.Type.PrintTicket:
					a = NAPrintTicketPart.factory(pPackage, pName);
					break;
				case Part.Type.ResourceDictionary:
					a = NAResourceDictionaryPart.factory(pPackage, pName);
					break;
				case Part.Type.Font:
					a = NAFontPart.factory(pPackage, pName);
					break;
				case Part.Type.Image:
					a = NAImagePart.factory(pPackage, pName);
					break;
				case Part.Type.StoryFragments:
				case Part.Type.DocumentStructure:
					a = new NAXMLPart(pPackage, pName, pType);
					if (a == null)
					{
						throw new Exception("ERR_OUT_OF_MEMORY");
					}
					break;
				case Part.Type.Unknown:
				case Part.Type.ColorProfile:
				case Part.Type.UnknownResource:
					a = new NAPart(pPackage, pName, pType);
					if (a == null)
					{
						throw new Exception("ERR_OUT_OF_MEMORY");
					}
					break;
			}
            if (a == null)
            {
                throw new Exception("ERR_INIT_UNKNOWN_PART");
            }
            return a;
        }
		/// <summary>
		/// These base versions, used by copyTo for in-memory data, return no buffer and a length of
		/// 0, and doOut writes nothing.
		/// </summary>
		virtual public byte[] allocate(uint pPartDataSize)
        {
            return null;
        }
        public virtual uint getLength()
        {
            return 0;
        }
		public virtual void doOut(NCommon.NOutputStream pOutputStream)
		{
		}
        /// <summary>
        /// Inserts _version before the last dot, so Pages/1.fpage with x3 gives Pages/1_x3.fpage. A
        /// name with no dot returns false with an empty result.
        /// </summary>
        public static Boolean getVersionedNameForPart(String pInName, out String pOutName, String pVersion)
        {
            pOutName = "";
            NStringAdapter s = new NStringAdapter(pInName);
            int p = s.rfind(".");
            if(p == s.npos())
            {
                return false;
            }
            pOutName = s.substr(0, p).mString + "_" + pVersion +  s.substr(p, s.length() - p).mString;
			return true;
        }
        /// <summary>
        /// For example, 3 gives x3.
        /// </summary>
        public static String getVersionedPostfix(uint pVersion)
        {
            NStringAdapter sb = new NStringAdapter();
            sb.fromUInt32(pVersion);
            return "x" + sb.mString;
        }
        /// <summary>
        /// Returns true when the version followed by a dot appears anywhere in the name, so
        /// Pages/1_x3.fpage matches x3.
        /// </summary>
        public static Boolean checkVersionedNameForPart(String pInName, String pVersion)
        {
            NStringAdapter s = new NStringAdapter(pInName);
            String out_Renamed = pVersion + ".";
            int p = s.rfind(out_Renamed);
            if (p == s.npos())
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Builds the name of this part's relationship part and reports whether the package has
        /// such a part, using searchInParts to fill pID.
        /// </summary>
        public Boolean getRelationshipID(out UInt16 pID)
        {
            String relationshipPartName;
            NARelationshipBase.getRelationshipNameForPart(mName, out relationshipPartName);
            if (!getPackage().searchInParts(relationshipPartName, out pID))
            {
				return false;
            }
            return true;
        }		
		/// <summary>
		/// Reads this part's relationship part and returns the ID of the target of the first
		/// Relationship element whose Type matches pType, with Target resolved against the
		/// relationship part's name. It throws if the relationship part is missing, has no
		/// Relationships root or no matching entry, or names a target that is not in the package.
		/// </summary>
		public UInt16 getPartIDOfPartWithRelationshipToThisPartOfType(Relationship.Type pType)
		{
			UInt16 relID;
			if(!getRelationshipID(out relID))
			{
				throw new System.Exception("ERR_ACCESS_PART_NOT_FOUND");
			}
			NARelationship relationship = (NARelationship) getPackage().getPart(relID);
			XMLNavigator navi = relationship.getXMLNavigator();
			if (!navi.toChild("Relationships"))
			{
				throw new System.Exception("ERR_OBJECT_PARSE_ERROR");
			}
			for (uint i = 0; i < navi.getNumberOfChilds(); i++)
			{			
				XMLNavigator relationshipNavi = new XMLNavigator(navi);
				relationshipNavi.toChild(i);
				// Children that are not Relationship elements, or that lack Target or Type, are
				// skipped.
				if (relationshipNavi.getName().compare("Relationship") && relationshipNavi.hasAttributeValue("Target") && relationshipNavi.hasAttributeValue("Type"))
				{				
					NAName target = new NAName(relationship.getName(), relationshipNavi.getAttributeValue("Target"), true);
					if (NARelationshipBase.getRelationshipType(relationshipNavi.getAttributeValue("Type")) == pType)
					{
						UInt16 targetPartID;
						if (!mPackage.searchInParts(target, out targetPartID))
						{
							throw new System.Exception("ERR_ACCESS_PART_NOT_FOUND");
						}
						return targetPartID;
					}
				}
			}	
			throw new System.Exception("ERR_ACCESS_PART_NOT_FOUND");
		}
		/// <summary>
		/// Runs the same search as above, but a missing match or target gives false. A missing
		/// relationship part or Relationships root still throws.
		/// </summary>
		public Boolean hasPartIDOfPartWithRelationshipToThisPartOfType(Relationship.Type pType)
		{
			UInt16 relID;
			if(!getRelationshipID(out relID))
			{
				throw new System.Exception("ERR_ACCESS_PART_NOT_FOUND");
			}
			NARelationship relationship = (NARelationship) getPackage().getPart(relID);
			XMLNavigator navi = relationship.getXMLNavigator();
			if (!navi.toChild("Relationships"))
			{
				throw new System.Exception("ERR_OBJECT_PARSE_ERROR");
			}
			for (uint i = 0; i < navi.getNumberOfChilds(); i++)
			{			
				XMLNavigator relationshipNavi = new XMLNavigator(navi);
				relationshipNavi.toChild(i);
				if (relationshipNavi.getName().compare("Relationship") && relationshipNavi.hasAttributeValue("Target") && relationshipNavi.hasAttributeValue("Type"))
				{				
					NAName target = new NAName(relationship.getName(), relationshipNavi.getAttributeValue("Target"), true);
					if (NARelationshipBase.getRelationshipType(relationshipNavi.getAttributeValue("Type")) == pType)
					{
						UInt16 targetPartID;
						if (!mPackage.searchInParts(target, out targetPartID))
						{
							return false;
						}
						return true;
					}
				}
			}	
			return false;
		}
		/// <summary>
		/// Calls visit with this as NAPart; subclasses override it so that a more specific visit
		/// overload is chosen.
		/// </summary>
		public virtual void accept(NAPackageVisitor pVisitor)
		{
			pVisitor.visit(this);
		}
		public virtual void accept(NADocumentVisitor pVisitor)
		{
		   pVisitor.visit(this);
		}
		public virtual void accept(NAPageVisitor pVisitor)
		{
			pVisitor.visit(this);
		}
    }
}
