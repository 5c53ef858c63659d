namespace CalMAN_Workflow
{
    using System;
    using System.Linq;
    using System.Windows;
    using Cal.CalIO;
    using System.Xml.Serialization;
    using System.Windows.Controls;
    using CalBinding;

    public class ChildWindowHelpElement : HelpContentBase
    {
        public ChartSubType SubType { get; private set; }
        /// <summary>
        /// Internal constructor to create a basic help element from Xml OBject
        /// </summary>
        /// <param name="xmlData">the xml data for this help element</param>
        public ChildWindowHelpElement(ChildWindowHelpElement_XML xmlData)
            :base(xmlData)
        {
            this.SubType = xmlData.SubType;
        }

        /// <summary>
        /// Default constructor to create a blank help element
        /// </summary>
        public ChildWindowHelpElement()
            : base(new HelpContent_ElementBase_XML() { ContentType = HelpContentType.String, StringContent = "" })
        {
            // NOSUBTYPE is assigned here; elements read from XML may also carry it when no match
            // is chosen.
            this.SubType = ChartSubType.NOSUBTYPE;
        }
    }
}
