using System.IO;
using NCommon;

namespace FenbeDor
{
    /// <summary>
    /// Writes one entry of a zip archive: the entry is opened on construction and stored in the
    /// archive by close.
    /// </summary>
    internal class NAZipOutputStream : NOutputStream
    {
        public NZipFile mZipFile;

        public NAZipOutputStream(string pName, NZipFile pZipFile)
        {
            mZipFile = pZipFile;
            mZipFile.zipOpenNewFileInZip(pName);
            setStream(new BinaryWriter(mZipFile.mStream));
        }

        public void close()
        {
            mStream.Flush();
            mZipFile.zipCloseFileInZip();
        }
    }
}
