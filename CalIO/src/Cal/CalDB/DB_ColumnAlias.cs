using System.Xml.Serialization;

namespace Cal.CalDB
{
    /// <summary>
    /// One entry of a naming definition: the name a column is shown under.
    /// </summary>
    public class DB_ColumnAlias
    {
        [XmlAttribute]
        public string Column;

        [XmlAttribute]
        public string Alias;
    }
}
