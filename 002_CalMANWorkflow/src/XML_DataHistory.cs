using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;


namespace CalMAN_Workflow
{
	/// <summary>
	/// Data history node of the saved XML. Type goes through Type_XML so that unknown names do not
	/// stop the file loading.
	/// </summary>
	public class XML_DataHistory : IWorklfowComponent_XML
	{
		public XML_DataHistory()
		{
			this.Properties = new List<ChildWindowSavedProperty>();
		}

		/// <summary>
		/// Title of the data history.
		/// </summary>
		[XmlAttribute("Title")]
		public string Title { get; set; }

		/// <summary>
		/// The type of data history to create in the workflow.
		/// </summary>
		[XmlIgnore]
		public XML_DataHistoryType Type;

		/// <summary>
		/// The serialized type of data history to create in the workflow.
		/// </summary>
		[XmlAttribute("Type")]
		public string Type_XML
		{
			get
			{
				return Type.ToString();
			}
			// An enum name that does not parse is ignored, and Type keeps its default value of 0.
			set
			{
				try
				{
					Type = (XML_DataHistoryType)Enum.Parse(typeof(XML_DataHistoryType), value);
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Save data stored with the data history. Allows for data histories to bring back
		/// data without requiring it to be present on the layout.
		/// </summary>
		[XmlElement("SavedData", IsNullable = true)]
		public Cal.CalIO.XML_ContextData saveData;

		/// <summary>
		/// Items displayed on the layout. This allows a pattern to be configured outside of a
		/// layout, as well as provide a graphic to illustrate how to use a data history.
		/// </summary>
		[XmlArray("LayoutItems", IsNullable = true)]
		public List<ChildWindowSaved> LayoutItems = new List<ChildWindowSaved>();

		[XmlElement()]
		public List<ChildWindowSavedProperty> Properties { get; set; }

        [XmlElement()]
        public HelpContent_ElementBase_XML Help { get; set; }
	}
}
