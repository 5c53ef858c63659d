/*
 * XML-serializable list of key/value name pairs, read and written under a DataNames root as
 * NamePair elements.
 */
using Cal.CalIO;
using System;
using System.Linq;
using System.Xml.Serialization;

namespace CalUI
{
    [XmlRoot("DataNames")]
    public class DataNameMapper
    {
        private XmlKeyValueNode[] _DataNamePairs = new XmlKeyValueNode[] { };
        [XmlElement("NamePair")]
        public XmlKeyValueNode[] DataNamePairs
        {
            get
            {
                return this._DataNamePairs;
            }
            set
            {
                // A null array, or one with a repeated key or a repeated value, is ignored, and
                // the previous pairs (initially none) remain. For example, A→x together with B→x
                // is rejected.
                if (value != null && ValidateNewNameSet(value))
                {
                    this._DataNamePairs = value;

                }
            }
        }
        private bool ValidateNewNameSet(XmlKeyValueNode[] newArray)
        {
            foreach (var pair in newArray)
            {
                // Check for duplicate keys.
                if (newArray.Count(node => node.Key == pair.Key) > 1)
                {
                    return false;
                }
                if (newArray.Count(node => node.Value == pair.Value) > 1)
                {
                    return false;
                }
            }
            return true;
        }

    }
}
