/*
 * Random-access reader that keeps all of its data in a byte buffer. open loads a whole file into
 * the buffer, and openFromMemory stores a string's UTF-8 bytes instead. get, eof and write all
 * work on that buffer, so one of the open methods must run before any of them.
 */
using System;
using System.Text;

namespace PDF
{
	internal class NiRandomAccessFile : NiRandomAccessInterface
    {
        public NiRandomAccessFile()
        {
        }

        public void initialize()
        {
        }

        /// <summary>
        /// The file size is cast to int, and exactly that many bytes are copied into a buffer of
        /// the same size.
        /// </summary>
        public void open(string pFilePath)
        {
			this.mBufferSize = (int)NCommon.NFile.getFileSizeOf(pFilePath);
            this.mBuffer = new byte[this.mBufferSize];
			NCommon.NFile.copyFileToBuffer(pFilePath, this.mBuffer, (uint)this.mBufferSize);
        }

        /// <summary>
        /// The buffer size is the UTF-8 byte count, not the character count; for example, "é" takes
        /// two bytes.
        /// </summary>
        public void openFromMemory(string pFilePath, string pMemory)
        {
            this.mBufferSize = System.Text.Encoding.UTF8.GetByteCount(pMemory);
            this.mBuffer = new byte[this.mBufferSize];
            Array.Copy(System.Text.Encoding.UTF8.GetBytes(pMemory), 0, this.mBuffer, 0, this.mBufferSize);
        }

        public int getSize()
        {
            return this.mBufferSize;
        }

        /// <summary>
        /// A position equal to or past the buffer size throws ERR_BUFFER_OVERRUN.
        /// </summary>
        public override byte get(int pFilePosition)
        {
            if (pFilePosition >= this.mBufferSize)
            {
                throw new Exception("ERR_BUFFER_OVERRUN");
            }
            return this.mBuffer[pFilePosition];
        }

		/// <summary>
		/// Hands pLength bytes, starting at pPos in the buffer, to the output stream.
		/// </summary>
		public override void write(NCommon.NOutputStream pStream, uint pPos, uint pLength)
		{
			pStream.write(this.mBuffer, pPos, pLength);
		}

        /// <summary>
        /// Reports end of data for any position at or past the buffer size, the same limit get
        /// uses.
        /// </summary>
        public override bool eof(int pFilePosition)
        {
            if (pFilePosition >= this.mBufferSize)
            {
                return true;
            }
            return false;
        }
    }
}
