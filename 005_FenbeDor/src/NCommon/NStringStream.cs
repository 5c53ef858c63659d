using System.IO;
using System.Text;

namespace NCommon
{
    /// <summary>
    /// An NOutputStream that collects its output in memory and hands it back as a string.
    /// </summary>
    internal class NStringStream : NOutputStream
    {
        public NStringStream()
        {
            setStream(new BinaryWriter(new MemoryStream()));
        }

        public string getUTF8String()
        {
            mStream.Flush();
            return Encoding.UTF8.GetString(((MemoryStream)mStream.BaseStream).ToArray());
        }
    }
}
