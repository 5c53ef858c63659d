using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Cal.CalIO;

namespace CalMAN_Workflow
{
    /// <summary>
    /// Serializable layout and settings of one child window, possibly with nested child windows.
    /// </summary>
    public class ChildWindowSaved:ICloneable
    {

        /// <summary>
        /// Creates a shallow copy of the current window. This is convenience for 
		/// report templates, which often clone a window with preexisting m_children.
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // Shallow copy: Children, Properties and cw stay shared with the source, so editing a
            // clone's lists changes the original.
            ChildWindowSaved newWindow = this.MemberwiseClone() as ChildWindowSaved; 
            return newWindow;
        }
		[XmlAttribute]
		public double Left;

		[XmlAttribute]
		public double Top;

		[XmlAttribute]
		public double Height;

		[XmlAttribute]
		public double Width;

		[XmlAttribute]
		public int ZIndex;

		[XmlAttribute]
		public ChildWindowTypes ItemType;

		[XmlElement]
		public List<ChildWindowSaved> Children;

		[XmlElement]
		public List<ChildWindowSavedProperty> Properties = new List<ChildWindowSavedProperty>();

		[XmlIgnore]
		public ChildWindow cw;// save a reference to the ChildWindow
	}
}
