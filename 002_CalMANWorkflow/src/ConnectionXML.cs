/*
 * Holds one connection's key, URI, user name and password, each written by XmlSerializer as an XML
 * attribute.
 */
namespace CalMAN_Workflow
{
    using System.Xml;
    using System.Xml.Serialization;
    using Cal.CalIO;

    public class ConnectionXML
    {
        [XmlAttribute]
        public string Key;
        [XmlAttribute]
        public string URI;
        [XmlAttribute]
        public string User;
        [XmlAttribute]
        public string Password;
    }
}
