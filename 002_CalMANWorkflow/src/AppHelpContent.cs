namespace CalMAN_Workflow
{
    using System.Windows;
    using Cal.CalIO;
    using System.Xml.Serialization;
    using System.Windows.Controls;
    using RoboHelpAPI;

    /// <summary>
    /// A root object to be immitated when XML serializing All help content
    /// </summary>
    [XmlRoot("Help")]
    public class AppHelpContent
    {
        /// <summary>
        /// The list of possible window child help content nodes
        /// </summary>
        [XmlArray]
        [XmlArrayItem("ChildWindow")]
        public ChildWindowHelpContent_XML[] ChildWindowsHelp = new ChildWindowHelpContent_XML[]{ };
    }
}
