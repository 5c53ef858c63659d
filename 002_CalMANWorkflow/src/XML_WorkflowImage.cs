/*
 * Describes one image embedded in a workflow file as XML attributes: its name, ID, encoded image
 * text, image type, and flags for resource and Base64 content.
 */
using System;

using System.Xml;
using System.Xml.Serialization;

namespace CalMAN_Workflow
{
    public class XML_WorkflowImage
    {
        [XmlAttribute]
        public string Name;

        [XmlAttribute]
        public string UniqueID;

        /// <summary>
        /// Serializes CompressionScheme by enum name; an unparsable value is ignored, leaving the
        /// previous value, which is the enum default on a new object.
        /// </summary>
        [XmlAttribute("ImageCompressionScheme")]
        public string ImageCompressionScheme_XML
        {
            get
            {
                return CompressionScheme.ToString();
            }
            set
            {
                try
                {
                    CompressionScheme = (ImageCompressionScheme)Enum.Parse(typeof(ImageCompressionScheme), value);
                }
                catch
                {
                }
            }
        }

        [XmlIgnore]
        public ImageCompressionScheme CompressionScheme;

        [XmlAttribute]
        public string HexEncodedBinary;

        [XmlAttribute]
        public string ImageType;

        [XmlAttribute]
        public bool ImageIsResource;

        [XmlAttribute]
        public bool IsBase64;
    }
}
