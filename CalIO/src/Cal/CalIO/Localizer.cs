using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.XPath;

namespace Cal.CalIO
{
    /// <summary>
    /// The application's text: the strings file (attributes of its Strings elements), the brand
    /// file (attributes of any element), the error file (Error elements with Code and
    /// Description) and the data-name file (Data elements with Key and Name). The application sets
    /// LocalizerObj once the files are read; until then, and for an unknown key, a key stands for
    /// itself.
    /// </summary>
    public class Localizer
    {
        public static Localizer LocalizerObj { get; set; }

        private readonly Dictionary<string, string> strings = new Dictionary<string, string>();
        private readonly Dictionary<string, string> brand = new Dictionary<string, string>();
        private readonly Dictionary<int, string> errors = new Dictionary<int, string>();
        private readonly Dictionary<string, string> dataNames = new Dictionary<string, string>();

        /// <summary>
        /// Any navigator may be null.
        /// </summary>
        public Localizer(XPathNavigator strings, XPathNavigator brandInfo, XPathNavigator errors, XPathNavigator dataNames)
        {
            if (strings != null)
            {
                foreach (XPathNavigator node in strings.Select("//Strings"))
                {
                    ReadAttributes(node, this.strings);
                }
            }
            if (brandInfo != null)
            {
                foreach (XPathNavigator node in brandInfo.Select("//*"))
                {
                    ReadAttributes(node, this.brand);
                }
            }
            if (errors != null)
            {
                foreach (XPathNavigator node in errors.Select("//Error"))
                {
                    int code;
                    if (Int32.TryParse(node.GetAttribute("Code", ""), NumberStyles.Integer, CultureInfo.InvariantCulture, out code))
                    {
                        this.errors[code] = node.GetAttribute("Description", "");
                    }
                }
            }
            if (dataNames != null)
            {
                foreach (XPathNavigator node in dataNames.Select("//Data"))
                {
                    this.dataNames[node.GetAttribute("Key", "")] = node.GetAttribute("Name", "");
                }
            }
        }

        private static void ReadAttributes(XPathNavigator node, Dictionary<string, string> into)
        {
            XPathNavigator attribute = node.Clone();
            if (attribute.MoveToFirstAttribute())
            {
                do
                {
                    if (!into.ContainsKey(attribute.Name))
                    {
                        into[attribute.Name] = attribute.Value;
                    }
                }
                while (attribute.MoveToNextAttribute());
            }
        }

        private static string Find(Func<Localizer, Dictionary<string, string>> table, string key)
        {
            Localizer current = LocalizerObj;
            string text;
            if (current != null && key != null && table(current).TryGetValue(key, out text))
            {
                return text;
            }
            return key;
        }

        public static string LOC(string key)
        {
            return Find(l => l.strings, key);
        }

        public static string GetBrandKey(string key)
        {
            return Find(l => l.brand, key);
        }

        public static string GetDataDisplayName(string key)
        {
            return Find(l => l.dataNames, key);
        }

        /// <summary>
        /// Null for a code the error file does not describe.
        /// </summary>
        public static string GetErrorDescription(int errorValue)
        {
            Localizer current = LocalizerObj;
            string text;
            if (current != null && current.errors.TryGetValue(errorValue, out text))
            {
                return text;
            }
            return null;
        }
    }
}
