using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Cal.CalIO
{
    /// <summary>
    /// Options that read through to a parent. A child keeps its own value of the properties it
    /// may set or isolates, and of what was set on it; everything else comes from the parent, and
    /// the parent's changes are passed on for those.
    /// </summary>
    public class BaseOptions : IOptionParent, IDisposable
    {
        /// <summary>
        /// GetProperty returns null when no public property has that name, so each string must
        /// match a property declared below.
        /// </summary>
        public static readonly PropertyInfo SelectedGrayscaleLevelsProp = typeof(BaseOptions).GetProperty("SelectedGrayscaleLevels");
        public static readonly PropertyInfo GamutLevelProp = typeof(BaseOptions).GetProperty("GamutLevel");
        public static readonly PropertyInfo GamutBitProp = typeof(BaseOptions).GetProperty("GamutBit");
        public static readonly PropertyInfo SelectedGamutRampLevelsProp = typeof(BaseOptions).GetProperty("SelectedGamutRampLevels");
        public static readonly PropertyInfo SaturationLevelsProp = typeof(BaseOptions).GetProperty("SaturationLevels");
        public static readonly PropertyInfo SelectedCubeDescriptionProp = typeof(BaseOptions).GetProperty("SelectedCubeDescription");
        public static readonly PropertyInfo SelectedCubeControllerProp = typeof(BaseOptions).GetProperty("SelectedCubeController");
        public static readonly PropertyInfo UseConstantSautrationLuminanceProp = typeof(BaseOptions).GetProperty("UseConstantSautrationLuminance");
        public static readonly PropertyInfo CC_AvailableCustomSetsProp = typeof(BaseOptions).GetProperty("CC_AvailableCustomSets");
        public static readonly PropertyInfo CC_CustomSetProp = typeof(BaseOptions).GetProperty("CC_CustomSet");
        public static readonly PropertyInfo CC_IncludeBlackProp = typeof(BaseOptions).GetProperty("CC_IncludeBlack");
        public static readonly PropertyInfo CC_IncludeClassicProp = typeof(BaseOptions).GetProperty("CC_IncludeClassic");
        public static readonly PropertyInfo CC_IncludeCustomProp = typeof(BaseOptions).GetProperty("CC_IncludeCustom");
        public static readonly PropertyInfo CC_IncludeFullSatProp = typeof(BaseOptions).GetProperty("CC_IncludeFullSat");
        public static readonly PropertyInfo CC_IncludeSGProp = typeof(BaseOptions).GetProperty("CC_IncludeSG");
        public static readonly PropertyInfo HistoryCountProp = typeof(BaseOptions).GetProperty("HistoryCount");
        public static readonly PropertyInfo UniformityRunTypeProp = typeof(BaseOptions).GetProperty("UniformityRunType");
        public static readonly PropertyInfo UniformityRowsProp = typeof(BaseOptions).GetProperty("UniformityRows");
        public static readonly PropertyInfo UniformityColumnsProp = typeof(BaseOptions).GetProperty("UniformityColumns");
        public static readonly PropertyInfo GamutCoordinatesProp = typeof(BaseOptions).GetProperty("GamutCoordinates");
        public static readonly PropertyInfo GamutUseNativeGammaProp = typeof(BaseOptions).GetProperty("GamutUseNativeGamma");

        /// <summary>
        /// OnPropertyChanged also raises ColorSpacePropertyChanged for these names.
        /// </summary>
        private static readonly string[] ColorSpaceProperties = { "GamutCoordinates", "GamutUseNativeGamma", "UseMeasuredWhite", "UseMeasuredBlack", "IsVideoLevels", "Is8Bit" };

        /// <summary>
        /// Shared by all instances and keyed by bit depth and range, so selections made under one
        /// range are the same objects found again in the list for that range.
        /// </summary>
        private static readonly Dictionary<string, ReadOnlyCollection<CalLevels>> LevelsByRange = new Dictionary<string, ReadOnlyCollection<CalLevels>>();

        private static readonly Dictionary<string, List<CubeDescription_XML>> CubesByRange = new Dictionary<string, List<CubeDescription_XML>>();

        /// <summary>
        /// Null on a root; a child reads through to it.
        /// </summary>
        private readonly BaseOptions parent;
        /// <summary>
        /// Names a child keeps for itself; a set of any other name goes up to the parent.
        /// </summary>
        private readonly HashSet<string> ownProperties = new HashSet<string>();
        /// <summary>
        /// On a root this holds every value set, defaults included; on a child, only the copies of
        /// its own properties.
        /// </summary>
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();
        private readonly List<BaseOptions> children = new List<BaseOptions>();

        public static IUI_OptionsSource UI_OptionsSource { get; set; }

        /// <summary>
        /// Is8Bit and IsVideoLevels must be stored before the levels and cubes below, because those
        /// lists read them, and unboxing a missing value to bool throws.
        /// </summary>
        protected BaseOptions(string name)
        {
            Name = name;
            values["Is8Bit"] = true;
            values["IsVideoLevels"] = false;
            values["GamutLevel"] = 100.0;
            values["GamutBit"] = 255;
            values["HistoryCount"] = 1;
            values["UniformityRunType"] = RunType.Grayscale;
            values["UniformityRows"] = 3;
            values["UniformityColumns"] = 3;
            values["GamutCoordinates"] = CalGamut.GetD65();
            values["CC_AvailableCustomSets"] = new string[0];
            values["CC_IncludeClassic"] = true;
            values["SelectedGrayscaleLevels"] = AvailableGrayscaleLevels.First(levels => levels.LevelFamily.Key == "10_Point");
            // Starts as the same cached 10-point object as the grayscale selection.
            values["SelectedGamutRampLevels"] = AvailableGrayscaleLevels.First(levels => levels.LevelFamily.Key == "10_Point");
            values["SelectedCubeDescription"] = AvailableCubeDescriptions[0];
            values["SelectedCubeController"] = CubeDescriptionFactory.CreateDescription(AvailableCubeDescriptions[0]);
            values["SaturationLevels"] = new SourceSaturationDescription() { Key = "25_Percent", Percentages = new double[] { 0, 25, 50, 75, 100 } };
        }

        /// <summary>
        /// Settable and isolated properties are treated alike here: both start from the parent's
        /// current value and are then held by the child.
        /// </summary>
        private BaseOptions(string name, BaseOptions parent, IEnumerable<PropertyInfo> settable, IEnumerable<PropertyInfo> isolated)
        {
            Name = name;
            this.parent = parent;
            foreach (PropertyInfo property in settable.Concat(isolated))
            {
                ownProperties.Add(property.Name);
                values[property.Name] = parent.GetValue(property.Name);
            }
            // Dispose removes this handler; until then the parent's event keeps the child
            // reachable.
            parent.PropertyChanged += Parent_PropertyChanged;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public event PropertyChangedEventHandler ColorSpacePropertyChanged;

        public string Name { get; private set; }

        public IUI_OptionsSource UI_Options
        {
            get { return UI_OptionsSource; }
        }

        public bool Is8Bit
        {
            get { return (bool)GetValue("Is8Bit"); }
            set { SetValue("Is8Bit", value); }
        }

        public bool IsVideoLevels
        {
            get { return (bool)GetValue("IsVideoLevels"); }
            set { SetValue("IsVideoLevels", value); }
        }

        public int BlackLevel
        {
            get { return Utility.GetBitFromPercent(0, Is8Bit, IsVideoLevels); }
        }

        public int WhiteLevel
        {
            get { return Utility.GetBitFromPercent(100, Is8Bit, IsVideoLevels); }
        }

        public double GamutLevel
        {
            get { return (double)GetValue("GamutLevel"); }
            set { SetValue("GamutLevel", value); }
        }

        public int GamutBit
        {
            get { return (int)GetValue("GamutBit"); }
            set { SetValue("GamutBit", value); }
        }

        public ReadOnlyCollection<double> AvailableGamutLevels
        {
            get { return new ReadOnlyCollection<double>(new double[] { 25, 50, 75, 100 }); }
        }

        public CalLevels SelectedGrayscaleLevels
        {
            get { return (CalLevels)GetValue("SelectedGrayscaleLevels"); }
            set { SetValue("SelectedGrayscaleLevels", value); }
        }

        public CalLevels SelectedGamutRampLevels
        {
            get { return (CalLevels)GetValue("SelectedGamutRampLevels"); }
            set { SetValue("SelectedGamutRampLevels", value); }
        }

        /// <summary>
        /// The grey ramps of the current bit depth and range: two points, black only, 5, 10 and
        /// 20 percent steps.
        /// </summary>
        public ReadOnlyCollection<CalLevels> AvailableGrayscaleLevels
        {
            get
            {
                // One list per bit depth and range, so a selection is found again in the list.
                string key = Is8Bit + "/" + IsVideoLevels;
                // The caches are static, so instances on different threads share them. The key is
                // built from the two bools, e.g. "True/False" for 8-bit full range.
                lock (LevelsByRange)
                {
                    ReadOnlyCollection<CalLevels> levels;
                    if (!LevelsByRange.TryGetValue(key, out levels))
                    {
                        levels = new ReadOnlyCollection<CalLevels>(new[]
                        {
                            GetLevels("2_Point", "2 Point", 0, 100),
                            GetLevels("Black_Only", "Black", 0),
                            GetLevels("5_Point", "5 Point", 0, 25, 50, 75, 100),
                            GetLevels("10_Point", "10 Point", Enumerable.Range(0, 11).Select(step => step * 10.0).ToArray()),
                            GetLevels("20_Point", "20 Point", Enumerable.Range(0, 21).Select(step => step * 5.0).ToArray())
                        });
                        LevelsByRange[key] = levels;
                    }
                    return levels;
                }
            }
        }

        public ReadOnlyCollection<CalLevels> AvailableGrayscaleTwoPoint
        {
            // Keeps lists with exactly two codes set, which of the five built above is 2_Point.
            get { return new ReadOnlyCollection<CalLevels>(AvailableGrayscaleLevels.Where(levels => levels.PatternMask.CountActiveBits() == 2).ToList()); }
        }

        public SourceSaturationDescription SaturationLevels
        {
            get { return (SourceSaturationDescription)GetValue("SaturationLevels"); }
            set { SetValue("SaturationLevels", value); }
        }

        /// <summary>
        /// A 17-point cube and a luminance ramp cube on the 10 percent grey steps.
        /// </summary>
        public List<CubeDescription_XML> AvailableCubeDescriptions
        {
            get
            {
                string key = Is8Bit + "/" + IsVideoLevels;
                lock (CubesByRange)
                {
                    List<CubeDescription_XML> cubes;
                    if (!CubesByRange.TryGetValue(key, out cubes))
                    {
                        // Masks are built with the current bit depth, so each range key gets its
                        // own strings. The cube uses 6.25 percent steps, 0 to 100 in 17 points.
                        string ramp = Utility.BitArrayToString(Utility.Get_8Bit_Array(GetLevels("10_Point", "10 Point", Enumerable.Range(0, 11).Select(step => step * 10.0).ToArray()).PatternMask));
                        string cube = Utility.BitArrayToString(Utility.Get_8Bit_Array(GetLevels("17_Point", "17 Point", Enumerable.Range(0, 17).Select(step => step * 6.25).ToArray()).PatternMask));
                        cubes = new List<CubeDescription_XML>
                        {
                            new CubeDescription_XML() { Key = "17_Point", Name = "17 Point", CubeType = CubeDescriptionTypes.Standard, LumaMask = cube, ChromaMask = cube },
                            new CubeDescription_XML() { Key = "LuminanceRamp", Name = "Luminance ramp", CubeType = CubeDescriptionTypes.LuminanceRamp, LumaMask = ramp, ChromaMask = ramp }
                        };
                        CubesByRange[key] = cubes;
                    }
                    return cubes;
                }
            }
        }

        /// <summary>
        /// Setting the description also sets its controller.
        /// </summary>
        public CubeDescription_XML SelectedCubeDescription
        {
            get { return (CubeDescription_XML)GetValue("SelectedCubeDescription"); }
            set
            {
                SetValue("SelectedCubeDescription", value);
                // The description is stored first, then a controller is made from it; each raises
                // its own change.
                SelectedCubeController = CubeDescriptionFactory.CreateDescription(value);
            }
        }

        public ICubeDescription SelectedCubeController
        {
            get { return (ICubeDescription)GetValue("SelectedCubeController"); }
            set { SetValue("SelectedCubeController", value); }
        }

        /// <summary>
        /// Never set by default, so this reads 0 until assigned.
        /// </summary>
        public double AmbientOffset_Y
        {
            get { return GetDouble("AmbientOffset_Y"); }
            set { SetValue("AmbientOffset_Y", value); }
        }

        public double BlackLevelTarget
        {
            get { return GetDouble("BlackLevelTarget"); }
            set { SetValue("BlackLevelTarget", value); }
        }

        /// <summary>
        /// The gamma of the target gamut.
        /// </summary>
        public GammaFormulas GammaFormula
        {
            // A gamut without a formula reads as Power.
            get { return GamutCoordinates.GammaFormula ?? GammaFormulas.Power; }
            // Writes into the current CalGamut object instead of going through SetValue, so
            // whoever holds that same object sees the change. Only "GammaFormula" is raised, not
            // "GamutCoordinates", so ColorSpacePropertyChanged does not fire.
            set { GamutCoordinates.GammaFormula = value; OnPropertyChanged("GammaFormula"); }
        }

        public double Gamma
        {
            get { return GamutCoordinates.GammaExp; }
            set { GamutCoordinates.GammaExp = value; OnPropertyChanged("Gamma"); }
        }

        public CustomGammaSpline CustomGamma
        {
            get { return GamutCoordinates.CustomGammaData; }
            set { GamutCoordinates.CustomGammaData = value; OnPropertyChanged("CustomGamma"); }
        }

        public object GammaController
        {
            // A new controller on every read, and null for any formula other than Power.
            get { return GammaFormula == GammaFormulas.Power ? new GammaExponentController(Gamma) : null; }
        }

        public double GamutWhitePoint_CCT
        {
            get { return Formulas.CCT(GamutCoordinates.White.x, GamutCoordinates.White.y); }
        }

        public bool UseConstantSautrationLuminance
        {
            get { return GetBool("UseConstantSautrationLuminance"); }
            set { SetValue("UseConstantSautrationLuminance", value); }
        }

        public string[] CC_AvailableCustomSets
        {
            get { return (string[])GetValue("CC_AvailableCustomSets"); }
            set { SetValue("CC_AvailableCustomSets", value); }
        }

        public string CC_CustomSet
        {
            get { return (string)GetValue("CC_CustomSet"); }
            set { SetValue("CC_CustomSet", value); }
        }

        public bool CC_IncludeBlack
        {
            get { return GetBool("CC_IncludeBlack"); }
            set { SetValue("CC_IncludeBlack", value); }
        }

        public bool CC_IncludeClassic
        {
            get { return GetBool("CC_IncludeClassic"); }
            set { SetValue("CC_IncludeClassic", value); }
        }

        public bool CC_IncludeCustom
        {
            get { return GetBool("CC_IncludeCustom"); }
            set { SetValue("CC_IncludeCustom", value); }
        }

        public bool CC_IncludeFullSat
        {
            get { return GetBool("CC_IncludeFullSat"); }
            set { SetValue("CC_IncludeFullSat", value); }
        }

        public bool CC_IncludeSG
        {
            get { return GetBool("CC_IncludeSG"); }
            set { SetValue("CC_IncludeSG", value); }
        }

        public int HistoryCount
        {
            get { return (int)GetValue("HistoryCount"); }
            set { SetValue("HistoryCount", value); }
        }

        public RunType UniformityRunType
        {
            get { return (RunType)GetValue("UniformityRunType"); }
            set { SetValue("UniformityRunType", value); }
        }

        public int UniformityRows
        {
            get { return (int)GetValue("UniformityRows"); }
            set { SetValue("UniformityRows", value); }
        }

        public int UniformityColumns
        {
            get { return (int)GetValue("UniformityColumns"); }
            set { SetValue("UniformityColumns", value); }
        }

        public CalGamut GamutCoordinates
        {
            get { return (CalGamut)GetValue("GamutCoordinates"); }
            set { SetValue("GamutCoordinates", value); }
        }

        public bool GamutUseNativeGamma
        {
            get { return GetBool("GamutUseNativeGamma"); }
            set { SetValue("GamutUseNativeGamma", value); }
        }

        public bool UseMeasuredWhite
        {
            get { return GetBool("UseMeasuredWhite"); }
            set { SetValue("UseMeasuredWhite", value); }
        }

        public bool UseMeasuredBlack
        {
            get { return GetBool("UseMeasuredBlack"); }
            set { SetValue("UseMeasuredBlack", value); }
        }

        /// <summary>
        /// Levels of a ramp evenly spaced in 5 percent steps between black and white (or peak
        /// white when not limited to reference white), as 8-bit codes.
        /// </summary>
        public static BitArray GetBitSpacedRamp(bool isVideoLevels, bool limitToReferenceWhite)
        {
            BitArray mask = new BitArray(256);
            // Video levels not limited to reference white run past 100 percent up to code 255: 100
            // × 239 / 219 ≈ 109.1, so the loop reaches 105 percent (22 levels).
            double top = limitToReferenceWhite || !isVideoLevels ? 100 : 100.0 * (255 - 16) / (235 - 16);
            // The small tolerance keeps the last step when repeated addition lands just above top.
            for (double percent = 0; percent <= top + 1e-9; percent += 5)
            {
                // The mask is always 8-bit; the clamp keeps any code above 255 inside it.
                mask[Math.Min(255, Utility.GetBitFromPercent(percent, true, isVideoLevels))] = true;
            }
            return mask;
        }

        public void SetFromTargets(FullColorspaceTargets targets)
        {
            if (targets == null)
            {
                return;
            }
            // A new CalGamut is assigned rather than targets.Gamut itself.
            CalGamut gamut = new CalGamut(targets.Gamut.GamutName, true, true);
            gamut.CopyFrom(targets.Gamut, true);
            GamutCoordinates = gamut;
            MinY = targets.MinY;
            MaxY = targets.MaxY;
        }

        /// <summary>
        /// The luminance range of the targets (cd/m²).
        /// </summary>
        public double MinY
        {
            get { return GetDouble("MinY"); }
            set { SetValue("MinY", value); }
        }

        public double MaxY
        {
            get { return GetDouble("MaxY"); }
            set { SetValue("MaxY", value); }
        }

        public bool TrySetProperty(string name, string value)
        {
            // The lookup is case-insensitive and limited to public instance properties of
            // BaseOptions.
            PropertyInfo property = typeof(BaseOptions).GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            if (property == null || !property.CanWrite)
            {
                return false;
            }
            try
            {
                object converted = FromText(property.PropertyType, value);
                // Null means a type FromText cannot convert, or a levels key not found for the
                // current range.
                if (converted == null)
                {
                    return false;
                }
                property.SetValue(this, converted, null);
                return true;
            }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is ArgumentException || ex is OverflowException)
            {
                return false;
            }
        }

        public IOptionParent GetChildOptions(string name, IEnumerable<PropertyInfo> settableProperties, IEnumerable<PropertyInfo> isolatedProperties)
        {
            // Null property lists are treated as empty.
            BaseOptions child = new BaseOptions(name, this, settableProperties ?? new PropertyInfo[0], isolatedProperties ?? new PropertyInfo[0]);
            lock (children)
            {
                children.Add(child);
            }
            return child;
        }

        /// <summary>
        /// The values set on these options themselves.
        /// </summary>
        public XML_Options_Data GetSerializedData()
        {
            XML_Options_Data data = new XML_Options_Data() { Name = Name };
            // On a child only its own properties are written. Nulls, gamuts and values that are
            // neither CalLevels nor IConvertible are left out.
            foreach (KeyValuePair<string, object> pair in values.Where(pair => pair.Value != null))
            {
                string text = ToText(pair.Value);
                if (text != null)
                {
                    data.Values.Add(new XML_OptionValue() { Name = pair.Key, Value = text });
                }
            }
            return data;
        }

        public void RestoreSerializedData(XML_Options_Data data)
        {
            if (data == null)
            {
                return;
            }
            foreach (XML_OptionValue saved in data.Values)
            {
                // Unlike TrySetProperty, this lookup is case-sensitive, and a conversion error
                // propagates to the caller.
                PropertyInfo property = typeof(BaseOptions).GetProperty(saved.Name);
                if (property == null || !property.CanWrite)
                {
                    continue;
                }
                // A levels key is resolved against the list for the bit depth and range in force
                // at that moment, so it depends on whether Is8Bit and IsVideoLevels were restored
                // before it.
                object value = FromText(property.PropertyType, saved.Value);
                if (value != null)
                {
                    property.SetValue(this, value, null);
                }
            }
        }

        /// <summary>
        /// Only a child has anything to release; its own children stay attached to it.
        /// </summary>
        public void Dispose()
        {
            if (parent != null)
            {
                parent.PropertyChanged -= Parent_PropertyChanged;
                lock (parent.children)
                {
                    parent.children.Remove(this);
                }
            }
        }

        protected object GetValue(string name)
        {
            object value;
            // On a root, a name never set returns null; a child falls through the parent chain.
            if (values.TryGetValue(name, out value) || parent == null)
            {
                return value;
            }
            return parent.GetValue(name);
        }

        /// <summary>
        /// A child passes a set on to its parent unless the property is its own.
        /// </summary>
        protected void SetValue(string name, object value)
        {
            // The set ends on the nearest ancestor that owns the name, or on the root; this child
            // then hears of it through Parent_PropertyChanged.
            if (parent != null && !ownProperties.Contains(name))
            {
                parent.SetValue(name, value);
                return;
            }
            object old;
            // An equal value raises no change. A first set always stores and raises, even null.
            if (values.TryGetValue(name, out old) && Equals(old, value))
            {
                return;
            }
            values[name] = value;
            OnPropertyChanged(name);
        }

        private double GetDouble(string name)
        {
            object value = GetValue(name);
            // The stored value must be a boxed double; a boxed int would throw here.
            return value == null ? 0 : (double)value;
        }

        private bool GetBool(string name)
        {
            object value = GetValue(name);
            return value != null && (bool)value;
        }

        private CalLevels GetLevels(string key, string name, params double[] percents)
        {
            // 8-bit has 256 codes, 10-bit has 1024.
            int size = Is8Bit ? 256 : 1024;
            BitArray mask = new BitArray(size);
            foreach (double percent in percents)
            {
                mask[Utility.GetBitFromPercent(percent, Is8Bit, IsVideoLevels)] = true;
            }
            return new CalLevels() { BitDepth = Is8Bit ? 8 : 10, IsVideo = IsVideoLevels, PatternMask = mask, LevelFamily = new CalLevelsFamily() { Key = key, Name = name } };
        }

        private void Parent_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Values the child holds itself are unaffected by the parent, so their changes are not
            // forwarded.
            if (!ownProperties.Contains(e.PropertyName) && !values.ContainsKey(e.PropertyName))
            {
                OnPropertyChanged(e.PropertyName);
            }
        }

        private string ToText(object value)
        {
            CalLevels levels = value as CalLevels;
            if (levels != null)
            {
                // Saved by family key only; FromText finds the list by that key again.
                return levels.LevelFamily.Key;
            }
            CalGamut gamut = value as CalGamut;
            if (gamut != null)
            {
                return null;
            }
            if (value is IConvertible)
            {
                return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
            return null;
        }

        private object FromText(Type type, string text)
        {
            if (type == typeof(CalLevels))
            {
                return AvailableGrayscaleLevels.FirstOrDefault(levels => levels.LevelFamily.Key == text);
            }
            if (type.IsEnum)
            {
                // Enum.Parse is case-sensitive and also accepts numeric text; an unknown name
                // throws ArgumentException.
                return Enum.Parse(type, text);
            }
            if (typeof(IConvertible).IsAssignableFrom(type))
            {
                // Invariant culture, so "2.5" reads as two and a half everywhere.
                return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
            }
            return null;
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
            // Raised after PropertyChanged, with the same name.
            if (Array.IndexOf(ColorSpaceProperties, propertyName) >= 0)
            {
                handler = ColorSpacePropertyChanged;
                if (handler != null)
                {
                    handler(this, new PropertyChangedEventArgs(propertyName));
                }
            }
        }
    }
}
