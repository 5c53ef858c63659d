namespace CalMAN_Workflow
{
    using System;
    using System.Linq;
    using System.Windows;
    using Cal.CalIO;
    using System.Xml.Serialization;
    using System.Windows.Controls;
    using CalBinding;

    /// <summary>
    /// This class is used a pass through wrapper for help objects to be read from a Xml helpsource file
    /// </summary>
    public class ChildWindowHelpElement_XML : HelpContent_ElementBase_XML
    {
        [XmlIgnore]
        public ChartSubType SubType { get; set; }
        [XmlAttribute("SubType")]
        public String SubType_XML
        {
            get
            {
                return this.SubType.ToString();
            }
            set
            {
                ChartSubType newValue;
                // An unparseable SubType leaves the default value, so that element only matches
                // windows whose chart subtype is that default.
                if (Utility.EnumTryParse<ChartSubType>(value, out newValue))
                {
                    this.SubType = newValue; ;
                }
            }
        }
    }
}
