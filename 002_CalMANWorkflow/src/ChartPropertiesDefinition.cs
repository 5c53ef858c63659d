/*
 * Describes one chart entry read from XML: an icon image, an English label, a help document and a
 * nested Defaults element, each mapped by XmlSerializer attributes. The static reader turns a file
 * whose root is a serialized list of these entries into objects.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.IO;

namespace CalMAN_Workflow
{
    public class ChartPropertiesDefinition : INotifyPropertyChanged 
    {
        [XmlAttribute("IconImage")]
        public string iconimage { get; set; }

        [XmlAttribute("EngUS")]
        public string engus { get; set; }

        [XmlElement("Defaults")]
        public CalMAN_Workflow.ChildWindowSaved defaults { get; set; }

        [XmlAttribute("HelpDoc")]
        public string helpdoc { get; set; }

        /// <summary>
        /// Deserializes the whole file in one pass. Any failure is rethrown as a new Exception
        /// whose message is the file path and whose inner exception holds the cause.
        /// </summary>
        public static List<ChartPropertiesDefinition> ReadInXML(string file)
        {
            List<ChartPropertiesDefinition> a;
            using (TextReader reader = new StreamReader(file))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(List<ChartPropertiesDefinition>));
                try
                {
                    XmlReaderSettings settings = new XmlReaderSettings();
                    // DTDs are skipped and no resolver is set, so external resources are not
                    // resolved while reading.
                    settings.DtdProcessing = DtdProcessing.Ignore;
                    settings.XmlResolver = null;
                    using (XmlReader xmlReader = XmlReader.Create(reader, settings))
                    {
                        a = (List<ChartPropertiesDefinition>)serializer.Deserialize(xmlReader);
                    }
                }
                catch (Exception e) { throw new Exception(file, e); }
                reader.Close();
            }

            return a;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
    }
}
