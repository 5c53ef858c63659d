using System;
using NCommon;

namespace FenbeDor
{
    /// <summary>
    /// Where the parts of a package come from. The source keeps the names and sizes of the parts
    /// it holds (its reader IDs index them) and creates the package's part objects on demand.
    /// </summary>
    abstract class NAPackageSource
    {
        public NAPackage mPackage;
        public String mFilename;
        public NVector<String> mPartNames = new NVector<String>();
        public NVector<uint> mPartSizes = new NVector<uint>();
        public NVector<bool> mPartIsInitialized = new NVector<bool>();
        /// <summary>
        /// Package ID of each part once it is initialized
        /// </summary>
        public NVector<ushort> mPartPackageIDs = new NVector<ushort>();
        public uint mNumPartNames;

        public NAPackageSource(NAPackage pPackage, String pFilename)
        {
            mPackage = pPackage;
            mFilename = pFilename;
            mNumPartNames = 0;
        }

        public String getFilename()
        {
            return mFilename;
        }

        /// <summary>
        /// Finds a part name, with or without its leading '/'.
        /// </summary>
        public bool searchInPartNames(String pName, out ushort pReaderID)
        {
            String lName = pName.TrimStart('/');
            for (uint i = 0; i < mNumPartNames; i++)
            {
                if (mPartNames.atIndex(i).TrimStart('/') == lName)
                {
                    pReaderID = (ushort)i;
                    return true;
                }
            }
            pReaderID = 0;
            return false;
        }

        public uint getPartDataSize(String pName)
        {
            ushort lReaderID;
            if (!searchInPartNames(pName, out lReaderID))
            {
                throw new Exception("ERR_ACCESS_PART_NOT_FOUND");
            }
            return mPartSizes.atIndex(lReaderID);
        }

        /// <summary>
        /// Creates the package part for reader ID pReaderID, once; later calls return the package
        /// ID given the first time.
        /// </summary>
        public ushort initializePart(ushort pReaderID, Part.Type pType)
        {
            if (mPartIsInitialized.atIndex(pReaderID))
            {
                return mPartPackageIDs.atIndex(pReaderID);
            }
            // Marked first, because initializing a part initializes the parts it refers to.
            mPartIsInitialized.setAtIndex(pReaderID, true);
            NAPart lPart = NAPart.factory(mPackage, mPartNames.atIndex(pReaderID).TrimStart('/'), pType);
            ushort lPackageID = mPackage.addPart(lPart);
            mPartPackageIDs.setAtIndex(pReaderID, lPackageID);
            lPart.initialize(pReaderID, EncodingType.utf8, NAPart.DataSourceType.SourcePackage);
            return lPackageID;
        }

        /// <summary>
        /// Returns the package ID of the part named pName, creating the part from the source
        /// when the package does not hold it yet.
        /// </summary>
        public ushort initializePart(NAName pName, Part.Type pType)
        {
            ushort lPackageID;
            if (mPackage.searchInParts(pName, out lPackageID))
            {
                return lPackageID;
            }
            ushort lReaderID;
            if (!searchInPartNames(pName.getUTF8String(), out lReaderID))
            {
                throw new Exception("ERR_ACCESS_PART_NOT_FOUND");
            }
            return initializePart(lReaderID, pType);
        }

        public virtual void moveSourceFileToTemporary()
        {
        }

        public virtual void copyPartDataInMemory(String mName, uint pReaderID, byte[] pBuffer, uint pLen)
        {
            throw new Exception("ERR_ACCESS_PART_NOT_FOUND");
        }

        public virtual void copyPartDataToZip(String pSourceName, String pDestinationName, uint pReaderID, NZipFile pZipFile)
        {
            throw new Exception("ERR_ACCESS_PART_NOT_FOUND");
        }

        public virtual void copyPartDataToFile(String mName, uint pReaderID, String pFile)
        {
            throw new Exception("ERR_ACCESS_PART_NOT_FOUND");
        }
    }
}
