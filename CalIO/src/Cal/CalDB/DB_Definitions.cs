using System.Collections.Generic;
using System.Xml.Serialization;

namespace Cal.CalDB
{
    /// <summary>
    /// The naming definitions file: the definitions a user can choose from and the default one
    /// behind them.
    /// </summary>
    [XmlRoot("DB_Definitions")]
    public class DB_Definitions
    {
        public DB_Definitions()
        {
            Definitions = new List<DB_Definition>();
        }

        public DB_Definition DefaultDefinition { get; set; }

        [XmlArrayItem("Definition")]
        public List<DB_Definition> Definitions { get; set; }
    }
}
