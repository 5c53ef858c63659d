using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Cal.CalIO
{
    /// <summary>
    /// Writes objects as XML files, plain or GZip-compressed, and reads either form back.
    /// </summary>
    public static class CalXML_Writer
    {
        /// <summary>
        /// The text of an XML file; a compressed file is expanded first.
        /// </summary>
        public static string GetXmlString(string path)
        {
            byte[] bytes = File.ReadAllBytes(path);
            // 0x1f 0x8b is the GZip header, so compression is detected from the content, not the
            // file name. Files shorter than 2 bytes are read as text.
            if (bytes.Length > 1 && bytes[0] == 0x1f && bytes[1] == 0x8b)
            {
                using (GZipStream zip = new GZipStream(new MemoryStream(bytes), CompressionMode.Decompress))
                using (StreamReader reader = new StreamReader(zip, Encoding.UTF8))
                {
                    return reader.ReadToEnd();
                }
            }
            // A byte order mark, if present, picks the encoding; otherwise UTF-8 is used.
            using (StreamReader reader = new StreamReader(new MemoryStream(bytes), Encoding.UTF8, true))
            {
                return reader.ReadToEnd();
            }
        }

        public static object GetSerializedData(Type type, string path)
        {
            return XML_StringToObject(type, GetXmlString(path));
        }

        public static object XML_StringToObject(Type type, string xml)
        {
            XmlSerializer serializer = new XmlSerializer(type);
            using (StringReader reader = new StringReader(xml))
            {
                return serializer.Deserialize(reader);
            }
        }

        public static string ObjectToXML_String(object data)
        {
            XmlSerializer serializer = new XmlSerializer(data.GetType());
            using (MemoryStream stream = new MemoryStream())
            {
                // UTF8Encoding(false) writes no byte order mark, so the returned string does not
                // start with U+FEFF. The writer is disposed before ToArray so all output has been
                // flushed.
                using (XmlWriter writer = XmlWriter.Create(stream, new XmlWriterSettings { Encoding = new UTF8Encoding(false), Indent = true }))
                {
                    serializer.Serialize(writer, data);
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        /// <summary>
        /// Writes the object as XML; compressed when asked.
        /// </summary>
        public static void WriteXMLString(FileInfo file, object data, bool compressed)
        {
            if (compressed)
            {
                WriteCompressedXMLString(file, data);
                return;
            }
            // Encoding.UTF8 makes File.WriteAllText write a byte order mark; the compressed form
            // has none. GetXmlString reads both.
            File.WriteAllText(file.FullName, ObjectToXML_String(data), Encoding.UTF8);
        }

        public static void WriteXMLString(string path, object data, bool compressed)
        {
            WriteXMLString(new FileInfo(path), data, compressed);
        }

        public static void WriteCompressedXMLString(FileInfo file, object data)
        {
            byte[] xml = Encoding.UTF8.GetBytes(ObjectToXML_String(data));
            // FileMode.Create overwrites an existing file. The GZip stream is disposed before the
            // file stream so the GZip trailer is written.
            using (FileStream stream = new FileStream(file.FullName, FileMode.Create, FileAccess.Write))
            using (GZipStream zip = new GZipStream(stream, CompressionMode.Compress))
            {
                zip.Write(xml, 0, xml.Length);
            }
        }
    }
}
