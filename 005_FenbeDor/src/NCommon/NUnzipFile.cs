using System;
using System.IO;
using Ionic.Zip;
using Ionic.Zlib;

namespace NCommon
{
    /// <summary>
    /// Function-style unz* calls over a DotNetZip ZipFile. mEnum is the index of the current entry,
    /// and mIndex is the read position within that entry.
    /// </summary>
    class NUnzipFile
    {
        public ZipFile szip;
        public int mEnum;
        public uint mIndex;
        public String mName;
        public MemoryStream mStream;

        // constructor
        public NUnzipFile()
        {
        }

        // destructor
        ~NUnzipFile()
        {
        }

        // opens a memory buffer
        public void unzOpenMem(byte[] pBufferWithFile, uint pSize)
        {
            // we assume the file exists in the buffer
            szip = Ionic.Zip.ZipFile.Read(new MemoryStream(pBufferWithFile, 0, (int)pSize, false));
        }

        // opens a file on disk
        public void unzOpen(String pFile)
        {
            szip = Ionic.Zip.ZipFile.Read(pFile);
        }

        // indicates whether we have an open memory buffer or file on disk
        public bool isOpen()
        {
            // szip stays null until unzOpen or unzOpenMem succeeds. Every other reading call
            // dereferences it.
            return (szip == null) ? false : true;
        }

        // goes to the first file in the buffer
        public bool unzGoToFirstFile()
        {
            // Directory entries are skipped so that enumeration only ever stops on files. Returns
            // false for an archive with no files.
            mEnum = 0;
            while (mEnum < szip.Count && szip[mEnum].IsDirectory == true)
            {
                mEnum++;
            }
            return (mEnum < (szip.Count) ? true : false);
        }

        // goes to the next file in the buffer
        public bool unzGoToNextFile()
        {
            // After the last file this returns false with mEnum equal to Count. Reading info or
            // data at that point indexes past the end.
            mEnum++;
            while (mEnum < szip.Count && szip[mEnum].IsDirectory == true)
            {
                mEnum++;
            }
            return (mEnum < (szip.Count) ? true : false);
        }

        // returns information on the current file
        public bool unzGetCurrentFileInfo(out String pName,
                                           out uint pUncompressedSize)
        {
            ZipEntry lEntry = szip[mEnum];
            pName = lEntry.FileName;
            // UncompressedSize is a long. The unchecked cast wraps for entries of 4 GiB or more.
            pUncompressedSize = (uint)lEntry.UncompressedSize;
            return true;
        }

        // returns the current offset position: the index of the current entry
        public ulong unzGetOffset64()
        {
            return (ulong)mEnum;
        }

        // sets the offset position, as returned by unzGetOffset64
        public void unzSetOffset64(ulong pOffset)
        {
            mEnum = (int)pOffset;
        }

        // closes the current unzip operation
        public void unzClose()
        {
            if (szip != null)
            {
                szip.Dispose();
                szip = null;
            }
        }

        // opens the current file for extraction
        public int unzOpenCurrentFile()
        {
            // Resets the read position to byte 0. Call this after moving to another entry.
            mIndex = 0;
            return 0;
        }

        // uncompresses a buffer
        public static uint unzBuffer(byte[] pInBuffer, uint pInLen, byte[] pBuffer, uint pLen)
        {
            // The whole of pInBuffer is decompressed as a zlib stream.
            byte[] lUncompressed = Ionic.Zlib.ZlibStream.UncompressBuffer(pInBuffer);
            int lCount = lUncompressed.Length;
            // The output is clamped to both pLen and the buffer length, and any excess is dropped.
            // For example, 10000 decompressed bytes with pLen 4096 copies and returns 4096.
            if (lCount > pLen)
            {
                lCount = (int)pLen;
            }
            if (lCount > pBuffer.Length)
            {
                lCount = pBuffer.Length;
            }
            Array.Copy(lUncompressed, pBuffer, lCount);
            pLen = (uint)lCount;
            return pLen;
        }

        // uncompresses a string
        public static bool unzString(String pInString, String pUncompressed)
        {
            return true;
        }


        // reads a file from the current file
        public int unzReadCurrentFile(byte[] pBuffer, uint pIndex, uint pLen)
        {
            ZipEntry lEntry = szip[mEnum];
            MemoryStream lStream = new MemoryStream();

            // Each call extracts the entire entry again and copies only from mIndex onward, so
            // reading in many small chunks repeats the full extraction.
            lEntry.Extract(lStream);
            lStream.Flush();
            byte[] lData = lStream.ToArray();
            // Once mIndex reaches the end, lSize is 0 and the call returns 0. For example, a
            // 1000-byte entry read with pLen 400 returns 400, 400, 200 and then 0.
            int lSize = lData.Length - (int)mIndex;
            if (lSize > pLen)
            {
                lSize = (int)pLen;
            }
            // Limits the copy to the room after pIndex. If pIndex is beyond the buffer, no limit
            // applies and Array.Copy throws.
            if (pIndex <= pBuffer.Length && lSize > pBuffer.Length - (int)pIndex)
            {
                lSize = pBuffer.Length - (int)pIndex;
            }
            Array.Copy(lData, (int)mIndex, pBuffer, (int)pIndex, lSize);

            mIndex += (uint)lSize;
            return lSize;
        }

        // used when we are done reading the current file
        public void unzCloseCurrentFile()
        {
        }
    }
}
