/*
 * XML-mapped chart style with its English label. ToString returns the label, so lists display it.
 */
using System.Xml.Serialization;

namespace CalUI
{
    public class ChartStyleDefinition
    {
        [XmlAttribute("ChartStyle")]
        public CalMAN_Workflow.ChartStyle chartstyle;

        [XmlAttribute("EngUS")]
        public string engus;

        public override string ToString()
        {
            return engus;
        }

    }
}
