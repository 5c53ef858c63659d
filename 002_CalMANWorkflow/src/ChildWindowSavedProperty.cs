/*
 * A name/value string pair that can own nested pairs, forming a tree that XmlSerializer writes
 * with Name and Value as attributes.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace CalMAN_Workflow
{
    public class ChildWindowSavedProperty
    {
        [XmlAttribute]
        public string Name;
        [XmlAttribute]
        public string Value;

        [XmlElement]
        public List<ChildWindowSavedProperty> NestedProperties = new List<ChildWindowSavedProperty>();

        /// <summary>
        /// XmlSerializer needs this parameterless constructor to create instances while reading.
        /// </summary>
        public ChildWindowSavedProperty()
        {
        }
        public ChildWindowSavedProperty(string name, string value)
        {
            this.Name = name;
            this.Value = value;
        }

		public override string ToString()
		{
			string nestedPropsString;
			// NestedProperties starts empty but is a public field that can be set to null.
			if (NestedProperties != null)
			{
				nestedPropsString = "Nested Count = " + NestedProperties.Count;
			}
			else
			{
				nestedPropsString = "Nested is Null";
			}
			return string.Format("'{0}' = '{1}' - {2}", Name,Value,nestedPropsString);
		}
    }
}
