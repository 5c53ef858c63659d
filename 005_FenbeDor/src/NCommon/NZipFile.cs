using System;
using System.IO;
using System.Text;
using Ionic.Zlib;

namespace NCommon
{
    //----------------------------------------------------------------------------
    // NZipFile
    //----------------------------------------------------------------------------
    /// <summary>
    /// Zip archive writer and zlib compression helpers.
    /// </summary>
    internal class NZipFile
    {
        public Ionic.Zip.ZipFile szip;
        /// <summary>
        /// Name of the entry currently being written
        /// </summary>
        public string mName;
        /// <summary>
        /// Data of the entry currently being written
        /// </summary>
        public MemoryStream mStream;
        /// <summary>
        /// Buffer that zipClose saves the archive to when it was opened by zipOpenMem
        /// </summary>
        public byte[] mBuffer;
        public uint mBufferSize;
        /// <summary>
        /// Size of the archive saved to mBuffer
        /// </summary>
        public uint mFileSize;

        public NZipFile()
        {
            szip = null;
        }

        ~NZipFile()
        {
        }

        /// <summary>
        /// Compresses the UTF-8 bytes of a string into pBuffer.
        /// </summary>
        /// <param name="pString">The string to compress.</param>
        /// <param name="pBuffer">The output buffer.</param>
        /// <param name="pLen">In: the capacity of pBuffer. Out: the compressed size.</param>
        /// <returns>false if pBuffer is too small; pLen then holds the size needed.</returns>
        public static bool zipString(string pString, byte[] pBuffer, ref uint pLen)
        {
            MemoryStream Output = new MemoryStream();
            // leaveOpen is true so Output survives Close. Close must come before ToArray so the
            // final deflate block and zlib trailer are written.
            ZlibStream Compressor = new ZlibStream(Output, CompressionMode.Compress, CompressionLevel.Default, true);
            byte[] Input = Encoding.UTF8.GetBytes(pString);
            Compressor.Write(Input, 0, Input.Length);
            Compressor.Close();

            byte[] Compressed = Output.ToArray();
            // When the result does not fit, pBuffer is left untouched and pLen reports the size
            // needed. The caller can retry with a buffer at least that large.
            if (Compressed.Length > pLen)
            {
                pLen = (uint)Compressed.Length;
                return false;
            }
            Array.Copy(Compressed, pBuffer, Compressed.Length);
            pLen = (uint)Compressed.Length;
            return true;
        }

        /// <summary>
        /// Compresses the first pInLen bytes of pInBuffer into pBuffer.
        /// </summary>
        /// <param name="pInBuffer">The data to compress.</param>
        /// <param name="pInLen">The number of bytes to compress.</param>
        /// <param name="pBuffer">The output buffer.</param>
        /// <param name="pLen">In: the capacity of pBuffer. Out: the compressed size.</param>
        /// <returns>false if pBuffer is too small; pLen then holds the size needed.</returns>
        public static bool zipBuffer(byte[] pInBuffer, uint pInLen, byte[] pBuffer, ref uint pLen)
        {
            MemoryStream Output = new MemoryStream();
            ZlibStream Compressor = new ZlibStream(Output, CompressionMode.Compress, CompressionLevel.Default, true);
            Compressor.Write(pInBuffer, 0, (int)pInLen);
            Compressor.Close();

            byte[] Compressed = Output.ToArray();
            if (Compressed.Length > pLen)
            {
                pLen = (uint)Compressed.Length;
                return false;
            }
            Array.Copy(Compressed, pBuffer, Compressed.Length);
            pLen = (uint)Compressed.Length;
            return true;
        }

        /// <summary>
        /// The entry is only buffered in memory. Nothing reaches the archive until
        /// zipCloseFileInZip. Always returns 0.
        /// </summary>
        public int zipOpenNewFileInZip(string pFile)
        {
            mName = pFile;
            mStream = new MemoryStream();
            return 0;
        }

        /// <summary>
        /// Stores the current entry in the archive, replacing an existing one.
        /// </summary>
        public void zipCloseFileInZip()
        {
            // AddEntry rejects a name already in the archive, so an existing entry of that name is
            // removed first. szip must be set by zipOpen beforehand.
            if (szip.ContainsEntry(mName))
            {
                szip.RemoveEntry(mName);
            }
            szip.AddEntry(mName, mStream.ToArray());
        }

        public int zipWriteInFileInZip(byte[] pBuffer, uint pPos, uint pSize)
        {
            // pPos is the offset into pBuffer, not into the entry. The returned count is always
            // pSize.
            mStream.Write(pBuffer, (int)pPos, (int)pSize);
            return (int)pSize;
        }

        public void zipOpen(string pFile)
        {
            // Entries are held by the ZipFile object. Nothing is written to pFile until zipClose
            // saves.
            szip = new Ionic.Zip.ZipFile(pFile);
        }

        public bool isOpen()
        {
            // Stays true after zipClose, because zipClose does not clear szip.
            return szip != null;
        }

        public void zipClose()
        {
            if (mBuffer == null)
            {
                szip.Save();
                return;
            }
            // The archive goes into the caller's buffer; mFileSize tells its full size, which is
            // larger than mBufferSize when it did not fit and only the first part was copied.
            MemoryStream lOutput = new MemoryStream();
            szip.Save(lOutput);
            byte[] lArchive = lOutput.ToArray();
            mFileSize = (uint)lArchive.Length;
            Array.Copy(lArchive, mBuffer, Math.Min(lArchive.Length, (int)mBufferSize));
        }

        public void zipOpenMem(byte[] pBufferWithFile, uint pSize, out uint pFileSize)
        {
            szip = new Ionic.Zip.ZipFile();
            mBuffer = pBufferWithFile;
            mBufferSize = pSize;
            mFileSize = 0;
            pFileSize = 0;
        }
    }
}
