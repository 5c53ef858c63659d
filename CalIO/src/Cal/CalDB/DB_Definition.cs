using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Cal.CalDB
{
    /// <summary>
    /// A named set of display names for database columns. A name the set does not know comes back
    /// unchanged.
    /// </summary>
    public class DB_Definition
    {
        public DB_Definition()
        {
            Columns = new List<DB_ColumnAlias>();
        }

        [XmlAttribute]
        public string Name { get; set; }

        [XmlElement("Column")]
        public List<DB_ColumnAlias> Columns { get; set; }

        public string Localize(string columnName)
        {
            DB_ColumnAlias match = Columns.FirstOrDefault(column => column.Column == columnName);
            return match == null ? columnName : match.Alias;
        }

        public string Delocalize(string localizedName)
        {
            DB_ColumnAlias match = Columns.FirstOrDefault(column => column.Alias == localizedName);
            return match == null ? localizedName : match.Column;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
