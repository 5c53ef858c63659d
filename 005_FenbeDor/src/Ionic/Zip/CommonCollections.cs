/*
 * Delegate signatures for callbacks that write, open or close an entry's stream by entry name, or
 * pick a compression level per file.
 */
using System.IO;

namespace Ionic.Zip
{
    internal delegate void WriteDelegate(string entryName, Stream stream);
    internal delegate void CloseDelegate(string entryName, Stream stream);
    internal delegate Ionic.Zlib.CompressionLevel SetCompressionCallback(string localFileName, string fileNameInArchive);
    internal delegate Stream OpenDelegate(string entryName);

}
