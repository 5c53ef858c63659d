/*
 * Defines the shapes that XmlSerializer maps a license file onto: a FeaturesRoot element with Key,
 * Name and Version attributes holding License elements. Each License carries scalar attributes and
 * one wrapped array per kind of licensed element, and every array item is a LicensedElement_XML
 * carrying Key, Value, Name and Enabled strings.
 */
using System;
using Cal.CalIO;
using System.Xml.Serialization;

namespace CalMAN_Workflow
{

    #region FeatureLic
    [XmlRoot(Namespace = "", IsNullable = false)]
    public class FeaturesRoot
    {
        [XmlElement("License")]
        public License_XML[] License;
        [XmlAttribute]
        public String Key;
        [XmlAttribute]
        public String Name;
        [XmlAttribute]
        public String Version;
    }

    public class License_XML
    {
        [XmlAttribute]
        public String Key;
        [XmlAttribute]
        public String DisplayString;
        [XmlAttribute]
        public String Value;
        [XmlAttribute]
        public Int32 Clients;
        [XmlAttribute]
        public Boolean IsEval;
        [XmlAttribute]
        public Int32 Presedence;

        /// <summary>
        /// The Type attribute goes through this string wrapper: the getter writes the enum name,
        /// and text that Utility.EnumTryParse rejects leaves LicenseType at its prior value, Base
        /// for a fresh object.
        /// </summary>
        [XmlAttribute("Type")]
        public String LicenseType_XML { get { return LicenseType.ToString(); } set { LicenseTypes val; if (Utility.EnumTryParse<LicenseTypes>(value, out val)) LicenseType = val; } }
        [XmlIgnore]
        public LicenseTypes LicenseType = LicenseTypes.Base;

        [XmlAttribute]
        public String IntroWorkflow { get; set; }

        /// <summary>
        /// The empty initializers keep each array non-null when its wrapper element is absent,
        /// since XmlSerializer leaves members without matching XML untouched.
        /// </summary>
        [XmlArray, XmlArrayItem("Editor")]
        public LicensedElement_XML[] Editors = new LicensedElement_XML[] { };

        [XmlArray, XmlArrayItem("Feature")]
        public LicensedElement_XML[] Features = new LicensedElement_XML[] { };

        [XmlArray, XmlArrayItem("DB_Feature")]
        public LicensedElement_XML[] DB_Features = new LicensedElement_XML[] { };

        [XmlArray, XmlArrayItem("Workflow")]
        public LicensedElement_XML[] Workflows = new LicensedElement_XML[] { };

        [XmlArray, XmlArrayItem("Display")]
        public LicensedElement_XML[] Displays = new LicensedElement_XML[] { };

        [XmlArray, XmlArrayItem("Meter")]
        public LicensedElement_XML[] Meters = new LicensedElement_XML[] { };

        [XmlArray, XmlArrayItem("Source")]
        public LicensedElement_XML[] Sources = new LicensedElement_XML[] { };

        [XmlArray, XmlArrayItem("Gamma")]
        public LicensedElement_XML[] Gammas = new LicensedElement_XML[] { };

        [XmlArray, XmlArrayItem("Gamut")]
        public LicensedElement_XML[] Gamuts = new LicensedElement_XML[] { };

        [XmlArray, XmlArrayItem("RunType")]
        public LicensedElement_XML[] RunTypes = new LicensedElement_XML[] { };

        [XmlArray, XmlArrayItem("ChartType")]
        public LicensedElement_XML[] ChartTypes = new LicensedElement_XML[] { };
    }

    public class LicensedElement_XML
    {
        [XmlAttribute]
        public String Key;
        [XmlAttribute]
        public String Value;
        [XmlAttribute]
        public String Name;
        /// <summary>
        /// Marked XmlIgnore, so deserialization never sets it and it stays true unless code assigns
        /// it.
        /// </summary>
        [XmlIgnore]
        public Boolean IsSet = true;
        [XmlAttribute]
        public String Enabled;        
    }

    #endregion
}
