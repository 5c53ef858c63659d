/*
 * Reads and writes a single file through one FileStream, which an open method creates and close
 * disposes and clears. Stream-based calls such as eof, readBytes, writeBytes and the position
 * methods need an open stream, and isOpen reports whether one is held. getLength and getData
 * instead go through the static helpers, which read the whole file at mPath from disk apart from
 * the stream.
 */
using System;
using System.IO;

namespace NCommon
{
    class NFile
    {
        public string mPath;
        private FileStream mFileStream;

        public NFile(string pPath)
        {
            mPath = pPath;
        }

        public NFile()
        {
            mPath = "";
        }

        public bool eof()
        {
            return mFileStream.Length == mFileStream.Position;
        }

        public void openReadBinary(string pPath)
        {
            mPath = pPath;

            // Opens an existing file for reading only; a missing file throws.
            mFileStream = File.OpenRead(mPath);
        }

        public void openReadWriteBinary(string pPath)
        {
            mPath = pPath;

            mFileStream = File.Open(mPath, FileMode.Open, FileAccess.ReadWrite);
        }

        public void openWriteBinary(string pPath)
        {
            mPath = pPath;

            // FileMode.Create makes the file, or truncates an existing one to zero length.
            mFileStream = File.Open(pPath, FileMode.Create, FileAccess.Write);
        }

        public int readBytes(byte[] pBuffer, UInt32 pSize)
        {
            // Returns the number of bytes actually read, which can be less than pSize and is 0 at
            // the end of the file.
            return mFileStream.Read(pBuffer, 0, (int)pSize);
        }

        public int writeBytes(byte[] pBuffer, UInt32 pSize)
        {
            mFileStream.Write(pBuffer, 0, (int)pSize);
            return (int)pSize;
        }

        public int writeBytes(byte[] pBuffer, int pSize)
        {
            mFileStream.Write(pBuffer, 0, pSize);
            return pSize;
        }

        public int putChar(int pVal)
        {
            // Only the low byte is written: 0x141 writes 0x41.
            mFileStream.WriteByte((byte)pVal);
            return 1;
        }

        public int putChar(UInt32 pVal)
        {
            mFileStream.WriteByte((byte)pVal);
            return 1;
        }

        public bool isOpen()
        {
            if (mFileStream == null)
            {
                return false;
            }

            return true;
        }

        public int getChar()
        {
            // Returns the next byte as 0 to 255, or -1 at the end of the file.
            return mFileStream.ReadByte();
        }


        public void close()
        {
            mFileStream.Close();
            // Clearing the field makes isOpen report false after closing.
            mFileStream = null;
        }

        public UInt32 getPosition()
        {
            return (UInt32)mFileStream.Position;
        }

        public void setPosition(UInt32 pPos)
        {
            mFileStream.Position = pPos;
        }

        public UInt32 getLength()
        {
            return getFileSizeOf(mPath);
        }

        public void getData(byte[] pBuffer, UInt32 pLength)
        {
            copyFileToBuffer(mPath, pBuffer, pLength);
        }

        #region statics

        static public UInt32 getFileSizeOf(string pFilePath)
        {
            byte[] bytes = File.ReadAllBytes(pFilePath);

            return (UInt32)bytes.Length;
        }

        static public void copyFileToBuffer(string pFilePath, byte[] pBytes, UInt32 pLen)
        {
            // pLen bytes are copied from the start of the file; pLen must not exceed the file size
            // or the buffer length.
            Buffer.BlockCopy(File.ReadAllBytes(pFilePath), 0, pBytes, 0, (int)pLen);
        }

        static public void copyFile(string pSource, string pDestination)
        {
            // The destination is replaced; the temporary names it is given exist already.
            File.Copy(pSource, pDestination, true);
        }

        static public void copyBufferToFile(byte[] pBytes, UInt32 pLen, string pDestination)
        {
            using (FileStream fs = File.Create(pDestination))
            {
                fs.Write(pBytes, 0, (int)pLen);
            }
        }

        static public bool removeFile(string pFile)
        {
            File.Delete(pFile);
            return false;
        }

        static public string getTemporaryFilename()
        {
            // The call also creates an empty file under the returned name.
            return System.IO.Path.GetTempFileName();
        }
        #endregion
    }
}
