using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace Cal.CalIO
{
    /// <summary>
    /// A configuration file of Xml elements, each with a Key and a Value. Relative paths in it
    /// are read against the file's own folder.
    /// </summary>
    public class CalXMLFile
    {
        public CalXMLFile(string path)
        {
            FilePath = Path.GetFullPath(path);
            AllXmlNodes = new Dictionary<string, string>();
            XmlDocument document = new XmlDocument();
            document.Load(FilePath);
            foreach (XmlElement node in document.SelectNodes("//Xml"))
            {
                AllXmlNodes[node.GetAttribute("Key")] = node.GetAttribute("Value");
            }
        }

        public string FilePath { get; private set; }

        public Dictionary<string, string> AllXmlNodes { get; private set; }

        /// <summary>
        /// The full path the key names, or null when the file has no such key.
        /// </summary>
        protected string GetPath(string key)
        {
            string value;
            if (!AllXmlNodes.TryGetValue(key, out value) || string.IsNullOrEmpty(value))
            {
                return null;
            }
            return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(FilePath), value));
        }

        protected string GetValue(string key)
        {
            string value;
            return AllXmlNodes.TryGetValue(key, out value) ? value : null;
        }
    }
}
