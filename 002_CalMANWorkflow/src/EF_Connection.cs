/*
 * XML serialization model for a list of connections, plus a read-only Connection built from each
 * serialized entry.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using CalAppPlatform;

namespace CalMAN_Workflow
{
    /// <summary>
    /// Root element "root" with Key, Name and Version attributes and one repeated Connection
    /// element per entry.
    /// </summary>
    [XmlRoot("root")]
    public class ConnectionRoot
    {
        private ConnectionXML[] connectionField;

        [XmlAttribute]
        public string Key;
        [XmlAttribute]
        public string Name;
        [XmlAttribute]
        public string Version;
        [XmlElement("Connection")]
        public ConnectionXML[] ConnectionXML
        {
            get { return connectionField; }
            set { connectionField = value; }
        }

        [XmlIgnore]
        public Dictionary<string, Connection> Connections
        {
            get
            {
                Dictionary<string, Connection> dict = new Dictionary<string, Connection>();
                Connection CalConnect;
                foreach(ConnectionXML connection in connectionField)
                {
                    CalConnect = new Connection(connection);
                    dict.Add(CalConnect.Key, CalConnect);
                }
                return dict;
            }
        }
    }

    /// <summary>
    /// Read-only copy of one ConnectionXML entry; later edits to the XML object do not reach it.
    /// </summary>
    public class Connection
    {
        public readonly string Key;
        public readonly string URI;
        public readonly string User;
        public readonly string Password;
        public Connection(ConnectionXML data)
        {
            Key = data.Key;
            URI = data.URI;
            User = data.User;
            Password = data.Password;
        }
    }
}
