using System.IO;
using NCommon;

namespace FenbeDor
{
    /// <summary>
    /// Writes into the first pSize bytes of a buffer that the caller owns; writing past them
    /// throws.
    /// </summary>
    internal class NAMemoryOutputStream : NOutputStream
    {
        public NAMemoryOutputStream(byte[] pBuffer, uint pSize)
        {
            setStream(new BinaryWriter(new MemoryStream(pBuffer, 0, (int)pSize, true)));
        }
    }
}
