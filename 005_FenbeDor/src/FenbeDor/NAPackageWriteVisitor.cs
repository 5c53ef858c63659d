/*
 * Writes a package's parts into a zip archive, either at a file path or inside a caller-supplied
 * memory buffer. Each constructor opens the NZipFile writer, and it stays open while the visitor
 * base calls visit once per part. visit routes each part by its data source: part data is copied
 * from the source package, an external file is streamed in, or an in-memory XML part is serialized
 * through a zip output stream. close() must come after all visits, because it finishes the archive
 * and stores the writer's final size in mFileSize.
 */
using System;
using NCommon;
using RalleRio;

namespace FenbeDor
{
    class NAPackageWriteVisitor : NAPackageVisitor
    {
        public NAPackage mPackage;
        public String mFilename;
        public bool mOpenFromMemory;
        public Byte[] mBuffer;
        public UInt32 /*Int32*/ mBufferSize;
        public UInt32 /*uint32_t*/ mFileSize;

        /// <summary>
        /// The one zip writer shared by every visit; each entry is opened, filled and closed on it
        /// in turn.
        /// </summary>
        public NZipFile szip = new NCommon.NZipFile();




        public NAPackageWriteVisitor(NProgressReporter pProgressReporter, NAPackage pPackage, String pFilename)
          : base(pProgressReporter)
        {
            mPackage = pPackage;
            mFilename = pFilename;
            mOpenFromMemory = false;
            mBuffer = null;
            mBufferSize = 0;
            mFileSize = 0;

            // If the output path is the same file the package was read from, the source is moved
            // aside before zipOpen opens that path for writing, so later SourcePackage copies
            // through getSource() still have data to read.
            if (mPackage.getSource().getFilename() == pFilename)
            {
                mPackage.getSource().moveSourceFileToTemporary();
            }

            szip.zipOpen(mFilename);
            



        }
        public NAPackageWriteVisitor(NProgressReporter pProgressReporter, NAPackage pPackage, Byte[] pBuffer, UInt32 /*Int32*/ pBufSize)
          : base(pProgressReporter)
        {
            mBuffer = pBuffer;
            mBufferSize = pBufSize;
            mFileSize = 0;
            mPackage = pPackage;
            mFilename = "memory";
            mOpenFromMemory = true;
            // Writes into the caller's buffer of pBufSize bytes; mFileSize is set here and
            // replaced again in close().
            szip.zipOpenMem(mBuffer, mBufferSize, out mFileSize);
          
            if (!szip.isOpen())
            {
                throw new Exception("ERR_ZIP_CANNOT_WRITE");
            }
        }

        public void close()
        {
            szip.zipClose();
            // After closing, mFileSize holds the size the zip writer reports for the finished
            // archive.
            mFileSize = szip.mFileSize;
        }

        public void copyFileToZip(String pPartname, String pFilename)
        {
            NStringAdapter pName = new NStringAdapter();
            pName.initWithString(pPartname);

            uint k = 0;
            // Leading slashes are stripped so the zip entry name is relative, e.g.
            // "/Documents/1.fpage" becomes "Documents/1.fpage".
            while (pName.characterAt((int)k) == '/')
            {
                k += 1;
            } 
            
            pName = pName.substr((int)k, (pName.length() - (int)k));

            Int32 err = 0;
            err = szip.zipOpenNewFileInZip(pName.mString);           
            if (err < 0)
            {
                throw new Exception("ERR_ZIP_CANNOT_WRITE");
            }

            NFile file = new NFile();
            file.openReadBinary(pFilename);
            if (!file.isOpen())
            {
                szip.zipCloseFileInZip();
                throw new Exception("ERR_FILE_CANNOT_READ");
            }

            // The expected size is taken up front, and the loop counts it down to zero. For a
            // 100000-byte file, the first read gives 65536 (34464 left) and the second gives 34464
            // (0 left).
            int remains = (int)NFile.getFileSizeOf(pFilename);

            Byte[] buf = new Byte[65536];

            while (remains != 0) {
                err = file.readBytes(buf, 65536u);
                // A read of zero or fewer bytes before remains reaches zero means the file is
                // shorter than its reported size. The open entry is closed before throwing so the
                // archive is not left mid-entry.
                if (err <= 0) {
                    file.close();
                    szip.zipCloseFileInZip();
                    throw new Exception("ERR_FILE_CANNOT_READ");
                }
                
                if (err > 0)
                {
                    remains -= err;
                    // More bytes were read than the size reported at the start.
                    if (remains < 0) {
                        file.close();
                        szip.zipCloseFileInZip();
                        throw new Exception("ERR_FILE_CORRUPT_READ");
                    }

                    err = szip.zipWriteInFileInZip(buf, 0, (UInt32)err);
                    if (err < 0)
                    {
                        file.close();
                        szip.zipCloseFileInZip();
                        throw new Exception("ERR_ZIP_CANNOT_WRITE");
                    }
                }

            }
            szip.zipCloseFileInZip();
            file.close();
        }

        public override bool visit(NAPart pObject)
        {
            switch (pObject.getDataSource())
            {
                case NAPart.DataSourceType.SourcePackage:
                    // The source package copies the part stored under its source name into a new
                    // entry named getName(), using the part's reader id.
                    mPackage.getSource().copyPartDataToZip(pObject.getSourceName(), pObject.getName(), pObject.getReaderID(), szip);
                    break;
                case NAPart.DataSourceType.ExternalFile:
                    copyFileToZip(pObject.getName(), pObject.getExternalFile());
                    break;
                // A plain NAPart held in memory cannot be written; only the NAXMLPart overload
                // handles memory data.
                case NAPart.DataSourceType.Memory:
                    throw new Exception("ERR_WRITE_CANNOT_DETERMINE_PART_DATA_SOURCE");
                default:
                    throw new Exception("ERR_WRITE_CANNOT_DETERMINE_PART_DATA_SOURCE");
            }
            return true;
        }

        public override bool visit(NAXMLPart pObject)
        {
     
            if (pObject.getDataSource() == NAPart.DataSourceType.Memory)
            {
                // The XML document is serialized straight into a new entry named after the part;
                // strm.close() ends that entry.
                NAZipOutputStream strm = new NAZipOutputStream(pObject.getName(), szip);
                pObject.getXMLDoc().doOut(strm);
                strm.close();
                return true;
            }
            // Non-memory XML parts take the same path as ordinary parts.
            visit((NAPart)pObject);
            return true;
        }

    }
}
