using System.Xml.Serialization;

namespace CalUI
{
    /// <summary>
    /// A key and its value as one XML node (the key and value are its attributes).
    /// </summary>
    public class XmlKeyValueNode
    {
        public XmlKeyValueNode()
        {
        }

        public XmlKeyValueNode(string key, string value)
        {
            Key = key;
            Value = value;
        }

        [XmlAttribute]
        public string Key { get; set; }

        [XmlAttribute]
        public string Value { get; set; }
    }
}
