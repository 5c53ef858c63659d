using System;
using NCommon;
using RalleRio;

namespace FenbeDor
{
    /// <summary>
    /// A part whose data is XML. The data is parsed into mXMLDoc the first time it is needed;
    /// from then on the part lives in memory and is written back through doOut.
    /// </summary>
    class NAXMLPart : NAPart
    {
        public XMLDoc mXMLDoc = new XMLDoc();
        /// <summary>
        /// True while mXMLDoc holds bytes that are not yet parsed (after allocate).
        /// </summary>
        public bool mNeedsParse;
        /// <summary>
        /// True when mXMLDoc was read from the source package, which can give it again.
        /// </summary>
        public bool mFromSourcePackage;

        public NAXMLPart(NAPackage pPackage, string pName, Part.Type pType)
            : base(pPackage, pName, pType)
        {
            mNeedsParse = false;
        }

        public XMLDoc getXMLDoc()
        {
            copyDataToMemory();
            return mXMLDoc;
        }

        public XMLNavigator getXMLNavigator()
        {
            return new XMLNavigator(getXMLDoc());
        }

        public void initIfNotAlready()
        {
            if (!isInitialized())
            {
                initialize(mReaderID, mSourceEncoding, mDataSource);
            }
        }

        /// <summary>
        /// Replaces the part's content with the first pLength bytes of pBuffer, read as UTF-8 or,
        /// with a byte-order mark, as UTF-16.
        /// </summary>
        public void copyBufferInMemory(byte[] pBuffer, uint pLength)
        {
            // UTF-16 text can grow by half when it is converted to UTF-8.
            byte[] lBuffer = new byte[pLength + pLength / 2 + 2];
            Array.Copy(pBuffer, lBuffer, pLength);
            uint lLength = pLength;
            if (lLength >= 2)
            {
                mSourceEncoding = NStringAdapter.convertBufferToUTF8(lBuffer, ref lLength);
            }
            mXMLDoc.clear();
            Array.Copy(lBuffer, mXMLDoc.allocate(lLength), lLength);
            mXMLDoc.parse();
            mNeedsParse = false;
            mFromSourcePackage = false;
            mDataSource = DataSourceType.Memory;
        }

        public override void copyDataToMemory()
        {
            switch (mDataSource)
            {
                case DataSourceType.Memory:
                    if (mNeedsParse)
                    {
                        mNeedsParse = false;
                        mXMLDoc.parse();
                    }
                    break;
                case DataSourceType.SourcePackage:
                    {
                        uint lSize = mPackage.getSource().getPartDataSize(mSourceName);
                        byte[] lBuffer = new byte[lSize];
                        mPackage.getSource().copyPartDataInMemory(mSourceName, mReaderID, lBuffer, lSize);
                        copyBufferInMemory(lBuffer, lSize);
                        mFromSourcePackage = true;
                        break;
                    }
                case DataSourceType.ExternalFile:
                    {
                        uint lSize = NFile.getFileSizeOf(getExternalFile());
                        byte[] lBuffer = new byte[lSize];
                        NFile.copyFileToBuffer(getExternalFile(), lBuffer, lSize);
                        copyBufferInMemory(lBuffer, lSize);
                        break;
                    }
                default:
                    throw new Exception("ERR_ACCESS_PART_HAS_NO_DATA");
            }
        }

        /// <summary>
        /// Drops the parsed copy of a part that can be read again from its source; edited parts
        /// keep theirs.
        /// </summary>
        public void discardDataInMemory()
        {
            if (mDataSource == DataSourceType.Memory && mFromSourcePackage && !mPackage.getDirty())
            {
                mXMLDoc = new XMLDoc();
                mDataSource = DataSourceType.SourcePackage;
            }
        }

        /// <summary>
        /// Records an undo state of the XML.
        /// </summary>
        public void checkpoint()
        {
            copyDataToMemory();
            mXMLDoc.checkpoint();
        }

        public override byte[] allocate(uint pPartDataSize)
        {
            mXMLDoc.clear();
            mNeedsParse = true;
            mFromSourcePackage = false;
            return mXMLDoc.allocate(pPartDataSize);
        }

        public override uint getLength()
        {
            copyDataToMemory();
            return mXMLDoc.calculateLength();
        }

        public override void doOut(NOutputStream pOutputStream)
        {
            copyDataToMemory();
            mXMLDoc.doOut(pOutputStream);
        }

        public override void accept(NAPackageVisitor pVisitor)
        {
            pVisitor.visit(this);
        }

        public override void accept(NADocumentVisitor pVisitor)
        {
            pVisitor.visit(this);
        }

        public override void accept(NAPageVisitor pVisitor)
        {
            pVisitor.visit(this);
        }
    }
}
