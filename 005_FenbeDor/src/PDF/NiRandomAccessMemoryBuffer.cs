using System;

namespace PDF
{
    /// <summary>
    /// A growable in-memory copy of one object (or any bytes) that the navigator can edit.
    /// mBufferAllocated is the capacity, mBufferSize the bytes in use.
    /// </summary>
    internal class NiRandomAccessMemoryBuffer : NiRandomAccessInterface
    {
        public int mBufferAllocated;

        public void initialize()
        {
            mBuffer = new byte[0];
            mBufferSize = 0;
            mBufferAllocated = 0;
        }

        /// <summary>
        /// Sets the capacity to pSize, keeping the bytes in use that still fit.
        /// </summary>
        public void realloc(int pSize)
        {
            byte[] lBuffer = new byte[pSize];
            if (mBuffer != null)
            {
                Array.Copy(mBuffer, lBuffer, Math.Min(mBufferSize, pSize));
            }
            mBuffer = lBuffer;
            mBufferAllocated = pSize;
            if (mBufferSize > pSize)
            {
                mBufferSize = pSize;
            }
        }

        public void freeMemory()
        {
            initialize();
        }

        public override bool isInMemory()
        {
            return true;
        }
    }
}
