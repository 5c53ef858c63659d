/*
 * Holds colorimetry and workflow options as XML attributes: luminance and stimulus units, color
 * matching function, Delta E formulas, ICC profile type and version, and several on/off flags.
 * Each setter raises PropertyChanged only when the value actually changes. A fixed list of eight
 * option names is exposed through PropertyNames, and GetPropertyValue turns each of those names
 * into a field object bound to this instance and the matching property. Property metadata is read
 * by reflection once per type, and each instance resolves it into the property handles that
 * GetPropertyValue passes on.
 */
using System;
using System.Linq;
using System.ComponentModel;
using Cal.CalIO;
using System.Xml.Serialization;
using System.Windows.Controls;
namespace CalMAN_Workflow {
    public class AppColorspaceSettings :  IUI_OptionsSource, ICalDataSourceProvider, INotifyPropertyChanged {


        #region IUI_PropertyViewModel Members

        /// <summary>
        /// Stored as an XML attribute; with no initializer it starts at the enum's zero value until
        /// deserialization or the setter changes it.
        /// </summary>
        private LumaUnits _LumaUnit;
        [XmlAttribute]
        public LumaUnits LumaUnit {
            get { return _LumaUnit; }
            set {
                // Every setter in this class uses the same guard: assigning the value already held
                // raises no PropertyChanged, so listeners hear only of real changes.
                if (value != _LumaUnit) {
                    _LumaUnit = value;
                    this.OnPropertyChanged("LumaUnit");
                }
            }
        }


        private StimulusUnits _StimulusUnit;
        [XmlAttribute]
        public StimulusUnits StimulusUnit {
            get { return _StimulusUnit; }
            set {
                if (value != _StimulusUnit) {
                    _StimulusUnit = value;
                    this.OnPropertyChanged("StimulusUnit");
                }
            }
        }

        /// <summary>
        /// Defaults to true; XmlSerializer sets the property only when the attribute is present in
        /// the loaded XML, so an older file without it keeps this default.
        /// </summary>
        private bool _UseSoftwareCMF = true;
        [XmlAttribute]
        public bool UseSoftwareCMF {
            get { return _UseSoftwareCMF; }
            set {
                if (value != _UseSoftwareCMF) {
                    _UseSoftwareCMF = value;
                    this.OnPropertyChanged("UseSoftwareCMF");
                }
            }
        }


        private ColorMatchingFunction _SPD_ConversionMode;
        [XmlAttribute]
        public ColorMatchingFunction SPD_ConversionMode {
            get { return _SPD_ConversionMode; }
            set {
                if (value != _SPD_ConversionMode) {
                    _SPD_ConversionMode = value;
                    this.OnPropertyChanged("SPD_ConversionMode");
                }
            }
        }


        private bool _AutoAdvance = false;
        [XmlAttribute]
        public bool AutoAdvance {
            get { return _AutoAdvance; }
            set {
                if (value != _AutoAdvance) {
                    _AutoAdvance = value;
                    this.OnPropertyChanged("AutoAdvance");
                }
            }
        }

        private bool _PatternAutoSense;
        [XmlAttribute]
        public bool PatternAutoSense {
            get { return _PatternAutoSense; }
            set {
                if (value != _PatternAutoSense) {
                    _PatternAutoSense = value;
                    this.OnPropertyChanged("PatternAutoSense");
                }
            }
        }

        private bool _Popups;
        [XmlAttribute]
        public bool Popups {
            get { return _Popups; }
            set {
                if (value != _Popups) {
                    _Popups = value;
                    this.OnPropertyChanged("Popups");
                }
            }
        }

        

        /// <summary>
        /// A fixed set of five formulas, shared by all instances. GetPropertyValue hands this
        /// array, not every enum value, to the DeltaEFormula field, so only these five are offered
        /// as choices, in this order.
        /// </summary>
        private static readonly DeltaEFormulas[] _AvailableDeltaEFormulas = new DeltaEFormulas[] { DeltaEFormulas.FORMULA_2000, DeltaEFormulas.FORMULA_1976, DeltaEFormulas.FORMULA_1994, DeltaEFormulas.FORMULA_DATACOLOR, DeltaEFormulas.FORMULA_CIE_LUV_1976 };
        /// <summary>
        /// Kept out of the XML because it is the same fixed list for every instance, not a saved
        /// choice.
        /// </summary>
        [XmlIgnore]
        public DeltaEFormulas[] AvailableDeltaEFormulas { get { return _AvailableDeltaEFormulas; } }
        private DeltaEFormulas _DeltaEFormula = DeltaEFormulas.FORMULA_2000;
        [XmlAttribute]
        public DeltaEFormulas DeltaEFormula {
            get { return _DeltaEFormula; }
            set {
                if (value != _DeltaEFormula) {
                    _DeltaEFormula = value;
                    this.OnPropertyChanged("DeltaEFormula");
                }
            }
        }

        /// <summary>
        /// Separate formula for cube work, which also defaults to 2000; it is not in PropertyNames,
        /// so GetPropertyValue gives no bound field for it.
        /// </summary>
        private DeltaEFormulas _CubeDeltaEFormula = DeltaEFormulas.FORMULA_2000;
        [XmlAttribute]
        public DeltaEFormulas CubeDeltaEFormula {
            get { return _CubeDeltaEFormula; }
            set {
                if (value != _CubeDeltaEFormula) {
                    _CubeDeltaEFormula = value;
                    this.OnPropertyChanged("CubeDeltaEFormula");
                }
            }
        }

        /// <summary>
        /// Defaults to 1. AutoAdvance, PatternAutoSense, Popups, ClearDataOnSeries and
        /// DisplayWhiteOnStart are in the same position as this value: saved to XML but not among
        /// the names that GetPropertyValue binds.
        /// </summary>
        private double _CubeLuminanceHeadRoomLimit = 1;
        [XmlAttribute]
        public double CubeLuminanceHeadRoomLimit {
            get { return _CubeLuminanceHeadRoomLimit; }
            set {
                if (value != _CubeLuminanceHeadRoomLimit) {
                    _CubeLuminanceHeadRoomLimit = value;
                    this.OnPropertyChanged("CubeLuminanceHeadRoomLimit");
                }
            }
        }

        private ICC_Types _ICC_Type;
        [XmlAttribute]
        public ICC_Types ICC_Type {
            get { return _ICC_Type; }
            set {
                if (value != _ICC_Type) {
                    _ICC_Type = value;
                    this.OnPropertyChanged("ICC_Type");
                }
            }
        }

        /// <summary>
        /// Starts at V2 when no attribute is loaded, unlike ICC_Type, which starts at its enum's
        /// zero value.
        /// </summary>
        private ICC_Versions _ICC_Version = ICC_Versions.V2;
        [XmlAttribute]
        public ICC_Versions ICC_Version {
            get { return _ICC_Version; }
            set {
                if (value != _ICC_Version) {
                    _ICC_Version = value;
                    this.OnPropertyChanged("ICC_Version");
                }
            }
        }

        private bool _RestoreMeterProfiles = false;
        [XmlAttribute]
        public bool RestoreMeterProfiles {
            get { return _RestoreMeterProfiles; }
            set {
                if (value != _RestoreMeterProfiles) {
                    _RestoreMeterProfiles = value;
                    this.OnPropertyChanged("RestoreMeterProfiles");
                }
            }
        }


        private bool _ClearDataOnSeries = true;
        [XmlAttribute]
        public bool ClearDataOnSeries {
            get { return _ClearDataOnSeries; }
            set {
                if (value != _ClearDataOnSeries) {
                    _ClearDataOnSeries = value;
                    this.OnPropertyChanged("ClearDataOnSeries");
                }
            }
        }

        private bool _DisplayWhiteOnStart = true;
        [XmlAttribute]
        public bool DisplayWhiteOnStart {
            get { return _DisplayWhiteOnStart; }
            set {
                if (value != _DisplayWhiteOnStart) {
                    _DisplayWhiteOnStart = value;
                    this.OnPropertyChanged("DisplayWhiteOnStart");
                }
            }
        }

        #endregion

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        /// <summary>
        /// Copies the delegate to a local before the null test, so a handler removed between the
        /// test and the call cannot cause a null reference.
        /// </summary>
        private void OnPropertyChanged(string propertyName) {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (null != handler) {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #region PropertyViewModel
        /// <summary>
        /// Public properties of this type, read once for the type; the per-instance fields below
        /// search this array by name.
        /// </summary>
        private static readonly System.Reflection.PropertyInfo[] props = typeof(AppColorspaceSettings).GetProperties();
        /// <summary>
        /// Names offered to the options UI, in this order; each needs a matching case in
        /// GetPropertyValue, or that name yields an empty string field.
        /// </summary>
        private static readonly string[] _PropertyNames = new string[] { "DeltaEFormula", "LumaUnit", "StimulusUnit", "UseSoftwareCMF", "SPD_ConversionMode", "ICC_Type", "ICC_Version", "RestoreMeterProfiles" };

        /// <summary>
        /// Resolved in each instance's field initializers. First throws InvalidOperationException
        /// when no property has the given name, so a renamed property whose string is not updated
        /// makes construction fail instead of leaving a null handle.
        /// </summary>
        System.Reflection.PropertyInfo DeltaEFormulaProp = props.First(prop => prop.Name == "DeltaEFormula");
        System.Reflection.PropertyInfo LumaUnitProp = props.First(prop => prop.Name == "LumaUnit");
        System.Reflection.PropertyInfo StimulusUnitProp = props.First(prop => prop.Name == "StimulusUnit");
        System.Reflection.PropertyInfo UseSoftwareCMFProp = props.First(prop => prop.Name == "UseSoftwareCMF");
        System.Reflection.PropertyInfo SPD_ConversionModeProp = props.First(prop => prop.Name == "SPD_ConversionMode");
        System.Reflection.PropertyInfo ICC_TypeProp = props.First(prop => prop.Name == "ICC_Type");
        System.Reflection.PropertyInfo ICC_VersionProp = props.First(prop => prop.Name == "ICC_Version");
        System.Reflection.PropertyInfo RestoreMeterProfilesProp = props.First(prop => prop.Name == "RestoreMeterProfiles");
        


        public string[] PropertyNames { get { return _PropertyNames; } }
        /// <summary>
        /// Builds a new field object on every call, bound to this instance and the named property's
        /// reflection handle. Enum properties get a multi-choice field with their allowed values,
        /// and the two bool properties get a bool field. For example, "LumaUnit" yields a choice
        /// field over every LumaUnits value from Enum.GetValues, while "DeltaEFormula" offers only
        /// the five formulas listed above.
        /// </summary>
        public IFieldValue GetPropertyValue(string propertyName) {
            // Returned for any name with no case below; the switch is case-sensitive, so
            // "lumaunit" also ends up here.
            IFieldValue result = new StringFieldValue("");
            switch (propertyName) {
                case "DeltaEFormula":
                    result = new BoundMultiObjFieldValue(this, DeltaEFormulaProp, _AvailableDeltaEFormulas);
                    break;
                case "LumaUnit":
                    result = new BoundMultiObjFieldValue(this, LumaUnitProp, Enum.GetValues(typeof(LumaUnits)));
                    break;
                case "StimulusUnit":
                    result = new BoundMultiObjFieldValue(this, StimulusUnitProp, Enum.GetValues(typeof(StimulusUnits)));
                    break;
                case "UseSoftwareCMF":
                    result = new BoundBoolFieldValue(this, UseSoftwareCMFProp);
                    break;
                case "SPD_ConversionMode":
                    result = new BoundMultiObjFieldValue(this,SPD_ConversionModeProp,Enum.GetValues(typeof(ColorMatchingFunction)));
                    break;
                case "ICC_Type":
                    result = new BoundMultiObjFieldValue(this, ICC_TypeProp, Enum.GetValues(typeof(ICC_Types)));
                    break;
                case "ICC_Version":
                    result = new BoundMultiObjFieldValue(this, ICC_VersionProp, Enum.GetValues(typeof(ICC_Versions)));
                    break;
                case "RestoreMeterProfiles":
                    result = new BoundBoolFieldValue(this,RestoreMeterProfilesProp);
                    break;
            }
            return result;
        }
        #endregion
    }
}
