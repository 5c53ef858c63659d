/*
 * Turns License_XML records into licence objects and back. The License constructor copies the
 * scalar fields and passes the whole record to LicensePermissions, which builds one keyed
 * collection per category (features, editors, workflows, meters, sources, displays, gammas,
 * gamuts, run types, chart types). Each entry is a LicensedElement with a three-state flag:
 * enabled, disabled, or inherited when the flag is null. GetSaveData walks the same collections in
 * reverse and writes back only entries that are not inherited. A second LicensePermissions
 * constructor merges several active permission sets into one Compound set and requires exactly one
 * Base licence. LicenseDescription separately parses a flags string (an optional prefix character
 * plus an MMDDYY date) into sort order, expiry state and a localized description.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel;
using Cal.CalIO;

namespace CalMAN_Workflow
{
    /// <summary>
    /// Setters raise PropertyChanged only when the value actually changes. GetSaveData rebuilds a
    /// License_XML from the current state, so a load followed by a save reproduces the record
    /// except for inherited elements.
    /// </summary>
    public class License : INotifyPropertyChanged
    {
        private string _Key;
        /// <summary>
        /// Parsed from the XML string with int.TryParse, so a non-numeric value such as "abc"
        /// leaves this at 0.
        /// </summary>
        private int _Value;
        private LicensePermissions _Permissions;
        public event PropertyChangedEventHandler PropertyChanged;
        
        private string _DisplayString;
        private LicenseTypes _LicenseType;
        private int _Presedence;
        private string _IntroWorkflow;
        private bool _IsEval;
        private int _Clients;

        /// <summary>
        /// DisplayString and Key go straight to their fields; the other values go through the
        /// setters. During construction PropertyChanged has no subscribers yet, so those setters
        /// raise no events.
        /// </summary>
        public License(License_XML xmlData)
        {
            this._DisplayString = xmlData.DisplayString;
            this._Key = xmlData.Key;
            this.LicenseType = xmlData.LicenseType;
            // The TryParse result is ignored, and the 0 written on failure is kept.
            int.TryParse(xmlData.Value, out this._Value);
            this.Presedence = xmlData.Presedence;
            this.Clients = xmlData.Clients;
            this.IntroWorkflow = xmlData.IntroWorkflow;
            this.IsEval = xmlData.IsEval;

            // Built last, from the same record, so permissions and scalar fields describe one
            // licence.
            this._Permissions = new LicensePermissions(xmlData);
        }

        public string DisplayString
        {
            get
            {
                return _DisplayString;
            }
            // The setter is protected so that InUseLicense can append its expiry text after the
            // base constructor has run.
            protected set
            {
                if (_DisplayString != value)
                {
                    _DisplayString = value;
                    OnPropertyChanged("DisplayString");
                }
            }
        }

        public LicenseTypes LicenseType
        {
            get
            {
                return this._LicenseType;
            }
            set
            {
                if (this._LicenseType != value)
                {
                    this._LicenseType = value;
                    OnPropertyChanged("LicenseType");
                }
            }
        }

        public int Presedence
        {
            get
            {
                return this._Presedence;
            }
            set
            {
                if (this._Presedence != value)
                {
                    this._Presedence = value;
                    OnPropertyChanged("Presedence");
                }
            }
        }

        public string IntroWorkflow
        {
            get { return this._IntroWorkflow; }
            set
            {
                if (value != this._IntroWorkflow)
                {
                    this._IntroWorkflow = value;
                    OnPropertyChanged("IntroWorkflow");
                }
            }
        }

        public bool IsEval
        {
            get { return this._IsEval; }
            set
            {
                if (value != this._IsEval)
                {
                    this._IsEval = value;
                    OnPropertyChanged("IsEval");
                }
            }
        }

        public int Clients
        {
            get
            {
                return this._Clients;
            }
            set
            {
                if (value != this._Clients)
                {
                    this._Clients = value;
                    OnPropertyChanged("Clients");
                }
            }
        }
        public string Key
        {
            get
            {
                return this._Key;
            }
        }
        public int Value
        {
            get
            {
                return this._Value;
            }
        }

        public LicensePermissions Permissions
        {
            get { return this._Permissions; }
        }

        /// <summary>
        /// Every element collection passes through GetSaveElements, so entries whose state is
        /// Inherited are left out of the saved record. Value goes back as a decimal string, which
        /// is the form the constructor's TryParse reads.
        /// </summary>
        public License_XML GetSaveData()
        {
            License_XML xmlData = new License_XML();

            xmlData.Displays = GetSaveElements(Permissions.Displays.LicensedDisplays.Values);
            xmlData.DisplayString = DisplayString;
            xmlData.Editors = GetSaveElements(Permissions.Editors.AllEditors.Values);
            xmlData.Features = GetSaveElements(Permissions.Features.AllFeatures.Values);
            xmlData.DB_Features = GetSaveElements(Permissions.DB_Features.All_DB_Features.Values);
            xmlData.Gammas = GetSaveElements(Permissions.Gammas.LicensedGammas.Values);
            xmlData.Gamuts = GetSaveElements(Permissions.Gamuts.LicensedGamuts.Values);
            xmlData.Key = this.Key;
            xmlData.LicenseType = this.LicenseType;
            xmlData.IsEval = this.IsEval;
            xmlData.Clients = this.Clients;
            xmlData.Meters = GetSaveElements(Permissions.Meters.LicensedMeters.Values);
            xmlData.Presedence = this.Presedence;
            xmlData.Sources = GetSaveElements(Permissions.Sources.LicensedSources.Values);
            xmlData.Value = this.Value.ToString();
            xmlData.Workflows = GetSaveElements(Permissions.Workflows.LicensedWorkflows.Values);
            xmlData.RunTypes = GetSaveElements(_Permissions.RunTypes.LicensedRunTypes.Values);
            xmlData.ChartTypes = GetSaveElements(_Permissions.ChartTypes.LicensedChartTypes.Values);

            xmlData.IntroWorkflow = this.IntroWorkflow;

            return xmlData;
        }

        /// <summary>
        /// A no-op when nothing has subscribed, because the handler is checked for null first.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Returns an empty array for an empty sequence. Elements keep the order in which the
        /// dictionary yields its Values.
        /// </summary>
        public LicensedElement_XML[] GetSaveElements(IEnumerable<LicensedElement> Elements)
        {
            List<LicensedElement_XML> saveElements = new List<LicensedElement_XML>();

            foreach (LicensedElement element in Elements)
            {
                // Inherited means _Enabled is null. Saving such an element would write Enabled as
                // "False", because Enabled reports false for null, which would turn it into an
                // explicit Disabled on the next load. Skipping it keeps it inherited.
                if( element.CurrentState != LicenseState.Inherited )
                    saveElements.Add(element.GetSaveData());
            }

            return saveElements.ToArray();
        }
    }

    public class InUseLicense : License
    {
        public int DaysLeft { get; private set; }

        public InUseLicense(License_XML xmlData, DateTime expiration)
            : base(xmlData)
        {
            // DaysLeft counts from the current local time, and TimeSpan.Days truncates toward
            // zero. Expiry 2.5 days ahead gives Days 2, so DaysLeft is 3. Expiry 10 hours ago
            // gives Days 0, so DaysLeft is 1. Expiry 30 hours ago gives Days -1, so DaysLeft is 0.
            TimeSpan diff = expiration.Subtract(DateTime.Now);
            DaysLeft = diff.Days + 1;
            // The localized EXPIRES_IN text has its "{0}" placeholder replaced with DaysLeft and
            // is appended through the protected DisplayString setter.
            DisplayString += " " + Cal.CalIO.Localizer.LOC("EXPIRES_IN").Replace("{0}", DaysLeft.ToString());
        }

        public InUseLicense(CalMAN_Workflow.License_XML xmlData)
            : base(xmlData)
        {
            // Licences built without an expiration get int.MaxValue, and their DisplayString stays
            // as loaded.
            DaysLeft = int.MaxValue;
        }
    }

    /// <summary>
    /// Holds a key and a nullable flag. CurrentState exposes all three states, while Enabled
    /// collapses Disabled and Inherited to false.
    /// </summary>
    public abstract class LicensedElement
    {
        private string _Key;
        /// <summary>
        /// null means Inherited: the element neither grants nor denies on its own.
        /// </summary>
        private bool? _Enabled = null;

        public LicensedElement(LicensedElement_XML xmlData)
        {
            this._Key = xmlData.Key;
            bool enabled;
            
            // Both IsSet and a parsable Enabled string are needed. bool.TryParse accepts "True" or
            // "false" in any case, but "1" or "yes" fail and leave the element Inherited.
            if (xmlData.IsSet && bool.TryParse(xmlData.Enabled, out enabled))
            {
                this._Enabled = enabled;
            }
        }

        public bool Enabled
        {
            get
            {
                return ((this._Enabled != null) && ((bool)this._Enabled));
            }
        }

        public LicenseState CurrentState
        {
            get
            {
                if (this._Enabled != null)
                {
                    if ((bool)this._Enabled)
                        return LicenseState.Enabled;
                    else
                        return LicenseState.Disabled;
                }
                return LicenseState.Inherited;
            }
            set
            {
                // The switch has no default case, so a value outside the three listed states
                // leaves _Enabled unchanged.
                switch (value)
                {
                    case LicenseState.Enabled:
                        this._Enabled = true;
                        break;

                    case LicenseState.Disabled:
                        this._Enabled = false;
                        break;

                    case LicenseState.Inherited:
                        this._Enabled = null;
                        break;
                }
            }
        }

        public virtual string Key
        {
            get { return this._Key; }
        }

        public virtual LicensedElement_XML GetSaveData()
        {
            LicensedElement_XML xml = new LicensedElement_XML();
            // bool.ToString writes "True" or "False", which bool.TryParse in the constructor reads
            // back.
            xml.Enabled = Enabled.ToString();
            xml.Key = Key;

            return xml;
        }
    }

    public class FeatureLicense : LicensedElement
    {
        public FeatureLicense(LicensedElement_XML xmlData)
            : base(xmlData)
        {
        }
    }

    public class EditorLicense : LicensedElement
    {
        public EditorLicense(LicensedElement_XML xmlData)
            : base(xmlData)
        {
        }
    }

    public class RunTypeLicense : LicensedElement
    {
        public RunTypeLicense(LicensedElement_XML xmlData)
            : base(xmlData)
        {
            // The boolean result of EnumTryParse is not checked, so whatever it leaves in
            // LicensedType is stored even when the key names no RunType.
            RunType LicensedType = RunType.Default;

            Cal.CalIO.Utility.EnumTryParse(xmlData.Key, out LicensedType);

            LicensedRunType = LicensedType;
        }

        public RunType LicensedRunType { get; private set; }
    }

    public class ChartTypeLicense : LicensedElement
    {
        public ChartTypeLicense(LicensedElement_XML xmlData)
            : base(xmlData)
        {
            ChildWindowTypes CurrentCharType;
            // LicensedChartType is set only when the key parses, and otherwise stays at
            // default(ChildWindowTypes).
            if (Cal.CalIO.Utility.EnumTryParse(xmlData.Key, out CurrentCharType))
            {
                LicensedChartType = CurrentCharType;
            }
        }

        public ChildWindowTypes LicensedChartType { get; private set; }
    }

    /// <summary>
    /// GUID is the base Key and is the dictionary key in WorkflowLicenses. FullID returns the same
    /// string as Name.
    /// </summary>
    public class WorkflowLicense : LicensedElement
    {
        private string _Name = "";

        public WorkflowLicense(LicensedElement_XML xmlData)
            : base(xmlData)
        {
            this._Name = xmlData.Name;
        }

        public string Name
        {
            get { return this._Name; }
        }

        public string GUID
        {
            get { return this.Key; }
        }

        public string FullID
        {
            get { return this._Name; }
        }

        /// <summary>
        /// Extends the base record (Enabled, Key) with Name, so the workflow name survives a save
        /// and reload.
        /// </summary>
        public override LicensedElement_XML GetSaveData()
        {
            LicensedElement_XML xml = base.GetSaveData();
            xml.Name = Name;

            return xml;
        }
    }

    /// <summary>
    /// Adds an integer Value parsed with TryParse, which leaves 0 when the string is not numeric,
    /// and writes it back as a decimal string on save.
    /// </summary>
    public abstract class HardwareElement : LicensedElement
    {
        private int _Value;

        public HardwareElement(LicensedElement_XML xmlData)
            : base(xmlData)
        {
            int.TryParse(xmlData.Value, out this._Value);
        }

        public virtual int Value
        {
            get { return _Value; }
        }

        public override LicensedElement_XML GetSaveData()
        {
            LicensedElement_XML xml = base.GetSaveData();
            xml.Value = Value.ToString();

            return xml;
        }
    }

    public class DisplayLicense : HardwareElement
    {
        public DisplayLicense(LicensedElement_XML xmlData)
            : base(xmlData)
        {
        }
    }

    public class MeterLicense : HardwareElement
    {
        public MeterLicense(LicensedElement_XML xmlData)
            : base(xmlData)
        {
        }
    }
    public class SourceLicense : HardwareElement
    {
        public SourceLicense(LicensedElement_XML xmlData)
            : base(xmlData)
        {
        }
    }

    public class GammaLicense : HardwareElement
    {
        public GammaLicense(LicensedElement_XML xmlData)
            : base(xmlData)
        {
        }
    }

    public class GamutLicense : HardwareElement
    {
        public GamutLicense(LicensedElement_XML xmlData)
            : base(xmlData)
        {
        }
    }

    /// <summary>
    /// All properties have private setters, so an instance is fixed once constructed, and
    /// Description is computed once from the final state.
    /// </summary>
    public class LicenseDescription
    {
        public string Name { get; private set; }
        public int Value { get; private set; }
        public bool HasExpiration { get; private set; }
        public bool IsExpired { get; private set; }
        public bool IsExcluded { get; private set; }
        public DateTime ExpirationDate { get; private set; }
        public int DisplayOrder { get; private set; }
        public int ClientLicenses { get; private set; }
        public string Description { get; private set; }
        /// <summary>
        /// Invalid when the flags marked the licence excluded ('-') or expired ('*').
        /// </summary>
        public bool IsValid { get { return !IsExcluded && !IsExpired; } }

        /// <summary>
        /// The prefix flags are processed before the date, so HasExpiration may already be true
        /// from '*' even when no date parses.
        /// </summary>
        public LicenseDescription(string name, string expirationFlags, int value)
        {
            Name = name;
            DateTime expDate = DateTime.MaxValue;
            string dateOnlyString;

            DisplayOrder = 0;
            ClientLicenses = 0;
            // Also sets DisplayOrder, ClientLicenses, IsExpired, IsExcluded and HasExpiration from
            // the prefix character.
            SetupFromExpirationFlags(expirationFlags, out dateOnlyString);

            // ExpirationDate is set only when a date parses; otherwise it keeps default(DateTime).
            if (Utility.TryParseMMDDYY_DateTime(dateOnlyString, out expDate))
            {
                ExpirationDate = expDate;
                HasExpiration = true;
            }

            Value = value;


            // Uses the final values of all the flags. ExpirationDate is still default(DateTime)
            // here if no date parsed.
            Description = GetDescription(Name, IsExpired, IsExcluded, HasExpiration, ExpirationDate, ClientLicenses);
        }

        /// <summary>
        /// Null or empty flags become "000000". A string of exactly six characters is taken whole
        /// as the date. Any other length is split into a prefix character and the rest. For example
        /// "*" followed by a six-character date marks the licence expired with DisplayOrder 3 and
        /// passes on those six characters. A one-character string such as "+" yields an empty
        /// remainder, because Substring(1) at the end of the string does not throw.
        /// </summary>
        private void SetupFromExpirationFlags(string expirationFlags, out string dateOnlyString)
        {
            if (string.IsNullOrEmpty(expirationFlags))
                expirationFlags = "000000";

            if (expirationFlags.Length != 6)
            {
                char prefix = expirationFlags[0];
                dateOnlyString = expirationFlags.Substring(1);
                switch (prefix)
                {
                    // A ',' only strips the prefix, and DisplayOrder stays 0.
                    case ',':
                        {
                            break;
                        }
                    case '+':
                        {
                            DisplayOrder = 1;
                            break;
                        }
                    case '=':
                        {
                            DisplayOrder = 2;
                            int clients = 0;
                            // For '=' the remainder is read as a client count, so "=12" gives
                            // ClientLicenses 12 and DisplayOrder 2. A non-numeric remainder leaves
                            // 0. The same remainder is still tried as a date afterwards.
                            if (int.TryParse(dateOnlyString, out clients))
                                ClientLicenses = clients;
                            break;
                        }
                    case '*':
                        {
                            // Marks the licence expired whether or not a date follows. Without a
                            // parsable date, the EXPIRED text shows default(DateTime).
                            IsExpired = true;
                            HasExpiration = true;
                            DisplayOrder = 3;
                            break;
                        }
                    case '-':
                        {
                            DisplayOrder = 4;
                            // Excluded makes IsValid false, and GetDescription then omits the
                            // EXPIRES text.
                            IsExcluded = true;
                            break;
                        }
                }
            }
            else
            {
                dateOnlyString = expirationFlags;
            }
        }

        /// <summary>
        /// Text is appended in a fixed order: the name, EXPIRED with the date, EXCLUDED, the client
        /// count when it is above 0, then EXPIRES with the date only when there is an expiration
        /// and the licence is neither expired nor excluded. "MMMM d, yyyy" spells out the month
        /// name in the current culture.
        /// </summary>
        private static string GetDescription(string name, bool expired, bool exclueded, bool hasExpiration, DateTime expirationDate, int clientLics)
        {
            StringBuilder sb = new StringBuilder(name);

            if (expired)
            {
                sb.Append(" " + Localizer.LOC("EXPIRED") + " " + expirationDate.ToString("MMMM d, yyyy"));
            }
            if (exclueded)
            {
                sb.Append(" " + Localizer.LOC("EXCLUDED"));
            }
            if (clientLics > 0)
            {
                sb.Append(" " + clientLics);
            }

            if (hasExpiration && !expired && !exclueded)
            {
                sb.Append(" " + Localizer.LOC("EXPIRES") + " " + expirationDate.ToString("MMMM d, yyyy"));
            }
            return sb.ToString();
        }

        #region Equality
        /// <summary>
        /// Both operands must be non-null, since each one is dereferenced directly. Name and
        /// ClientLicenses are not compared on their own, but both appear inside Description.
        /// IsExpired counts only through IsValid.
        /// </summary>
        public static bool operator ==(LicenseDescription lhObj, LicenseDescription rhObj)
        {
            if (lhObj.Description != rhObj.Description)
                return false;
            if (lhObj.Value != rhObj.Value)
                return false;
            if (lhObj.ExpirationDate != rhObj.ExpirationDate)
                return false;
            if (lhObj.IsExcluded != rhObj.IsExcluded)
                return false;
            if (lhObj.IsValid != rhObj.IsValid)
                return false;
            return true;
        }

        public static bool operator !=(LicenseDescription lhObj, LicenseDescription rhObj)
        {
            return !(lhObj == rhObj); //Does the not of the == which gives us how != should behave :)
        }

        /// <summary>
        /// The exact type check makes an instance of a subclass unequal even when all fields match.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            if (obj.GetType() != typeof(LicenseDescription))
                return false;

            return (this == (LicenseDescription)obj); //This just calls our == overload. No need to duplicate code.
        }
        /// <summary>
        /// XORs the same fields that == compares, so instances that are equal under == produce
        /// equal hash codes.
        /// </summary>
        public override int GetHashCode()
        {
            return this.Description.GetHashCode() ^
                this.Value.GetHashCode() ^
                this.ExpirationDate.GetHashCode() ^
                this.IsExcluded.GetHashCode() ^
                this.IsValid.GetHashCode();
        }
        #endregion
    }

    /// <summary>
    /// Built either from one License_XML or by merging several active sets. The merged form records
    /// the single Base licence in BaseLic, and GetPropertyValue uses it for the licence key.
    /// </summary>
    public class LicensePermissions : ICalDataSourceProvider, INotifyPropertyChanged
    {
        public bool IsEval { get; private set; }
        private double _LicenseID;
        private string _LicenseKey = "";
        public LicenseTypes LicenseType { get; private set; }
        public string IntroWorkflow { get; private set; }
        public Features Features { get; private set; }
        public DB_Licensing DB_Features { get; private set; }
        public Editors Editors { get; private set; }
        public WorkflowLicenses Workflows { get; private set; }
        public DisplayLicenses Displays { get; private set; }
        public MeterLicenses Meters { get; private set; }
        public SourceLicenses Sources { get; private set; }
        public GammaLicenses Gammas { get; private set; }
        public GamutLicenses Gamuts { get; private set; }
        public RunTypeLicenses RunTypes { get; private set; }
        public ChartTypeLicenses ChartTypes { get; private set; }
        public double LicenseID
        {
            get { return this._LicenseID; }
        }
        public string LicenseKey
        {
            get { return this._LicenseKey; }
        }

        private readonly LicensePermissions _BaseLic;
        public LicensePermissions BaseLic
        {
            get { return this._BaseLic; }
        }

        /// <summary>
        /// xmlData.Value must parse as an int: int.Parse throws on non-numeric or null text.
        /// BaseLic stays null for sets built this way.
        /// </summary>
        public LicensePermissions(License_XML xmlData)
        {
            this.IsEval = xmlData.IsEval;
            this.LicenseType = xmlData.LicenseType;

            this._LicenseID = int.Parse(xmlData.Value);
            this._LicenseKey = xmlData.Key;

            Features = new Features(xmlData.Features);
            DB_Features = new DB_Licensing(xmlData.DB_Features);
            Editors = new Editors(xmlData.Editors);
            Workflows = new WorkflowLicenses(xmlData.Workflows);

            Meters = new MeterLicenses(xmlData.Meters);
            Sources = new SourceLicenses(xmlData.Sources);
            Displays = new DisplayLicenses(xmlData.Displays);
            Gammas = new GammaLicenses(xmlData.Gammas);
            Gamuts = new GamutLicenses(xmlData.Gamuts);
            RunTypes = new RunTypeLicenses(xmlData.RunTypes);
            ChartTypes = new ChartTypeLicenses(xmlData.ChartTypes);
        }

        /// <summary>
        /// Each category constructor receives that category from every input in the same order, and
        /// the merge rules live in those classes. All collections are built before the Base check,
        /// so an exception discards them. LicenseID and LicenseKey keep 0 and "".
        /// </summary>
        public LicensePermissions(LicensePermissions[] currentActivePermissions)
        {
            Features = new Features(currentActivePermissions.Select(LicensePermissions => { return LicensePermissions.Features; }).ToArray());
            DB_Features = new DB_Licensing(currentActivePermissions.Select(LicensePermissions => { return LicensePermissions.DB_Features; }).ToArray());
            Editors = new Editors(currentActivePermissions.Select(LicensePermissions => { return LicensePermissions.Editors; }).ToArray());
            Workflows = new WorkflowLicenses(currentActivePermissions.Select(LicensePermissions => { return LicensePermissions.Workflows; }).ToArray());
            Meters = new MeterLicenses(currentActivePermissions.Select(LicensePermissions => { return LicensePermissions.Meters; }).ToArray());
            Sources = new SourceLicenses(currentActivePermissions.Select(LicensePermissions => { return LicensePermissions.Sources; }).ToArray());
            Displays = new DisplayLicenses(currentActivePermissions.Select(LicensePermissions => { return LicensePermissions.Displays; }).ToArray());
            Gammas = new GammaLicenses(currentActivePermissions.Select(LicensePermissions => { return LicensePermissions.Gammas; }).ToArray());
            Gamuts = new GamutLicenses(currentActivePermissions.Select(LicensePermissions => { return LicensePermissions.Gamuts; }).ToArray());
            RunTypes = new RunTypeLicenses(currentActivePermissions.Select(LicensePermissions => { return LicensePermissions.RunTypes; }).ToArray());
            ChartTypes = new ChartTypeLicenses(currentActivePermissions.Select(LicensePermissions => { return LicensePermissions.ChartTypes; }).ToArray());

            this.LicenseType = LicenseTypes.Compound;

            IEnumerable<LicensePermissions> baseLics = currentActivePermissions.Where(lic => lic.LicenseType == LicenseTypes.Base);
            // Throws when there is no Base licence as well as when there is more than one.
            if( baseLics.Count() != 1 )
                throw new Exception("Cannont combine more than one base license");
            this._BaseLic = baseLics.First();

            IsEval = _BaseLic.IsEval;
            IntroWorkflow = _BaseLic.IntroWorkflow;
        }

        /// <summary>
        /// An EDITOR chart needs at least one of the IR, WhitePoint or MeterProfile editors. Every
        /// other chart type returns true without consulting ChartTypes.
        /// </summary>
        public bool IsChartTypeLicensed(ChildWindowTypes chartType)
        {
            switch (chartType)
            {
                case ChildWindowTypes.EDITOR:
                    return (Editors.IR || Editors.WhitePoint || Editors.MeterProfile);
                default:
                    return true;
            }
        }

        /// <summary>
        /// "LicenseKey" comes first, followed by the Features property names without any
        /// "Features." prefix.
        /// </summary>
        private static string[] GenerateNames()
        {
            List<string> names = new List<string>();
            names.Add("LicenseKey");
            names.AddRange(CalMAN_Workflow.Features.GetPropetyNames());

            return names.ToArray();
        }

        /// <summary>
        /// Computed once, when the type is initialised, and shared by all instances.
        /// </summary>
        private static readonly string[] _PropertyNames = GenerateNames();
        public string[] PropertyNames { get { return _PropertyNames; } }
        /// <summary>
        /// Names are split on '.' and the first part selects the source. Split always returns at
        /// least one element. Null or whitespace names, unknown first parts and any exception all
        /// give a StringFieldValue of "false".
        /// </summary>
        public IFieldValue GetPropertyValue(string propertyName)
        {
            IFieldValue val = null;
            if (!string.IsNullOrWhiteSpace(propertyName))
            {
                string[] parts = propertyName.Split('.');
                if (parts.Length > 0)
                {
                    try
                    {
                        switch (parts[0])
                        {
                            case "LicenseKey":
                                // A merged set reads the key from its Base licence. A set built
                                // from XML reads its own key.
                                if (BaseLic != null)
                                    val = new BoundStringFieldValue(BaseLic, typeof(LicensePermissions).GetProperties().First(prop => prop.Name == "LicenseKey"));
                                else
                                    val = new BoundStringFieldValue(this, typeof(LicensePermissions).GetProperties().First(prop => prop.Name == "LicenseKey"));
                                break;
                            case "Features":
                                {
                                    // Only "Features.X" binds, through reflection, to the property
                                    // X of Features. "Features" alone or "Features.A.B" leave val
                                    // null, and the method returns null rather than "false".
                                    if (parts.Length == 2)
                                        val = new BoundBoolFieldValue(this.Features, typeof(Features).GetProperties().First(prop => prop.Name == parts[1]));
                                    break;
                                }
                            default:
                                return new StringFieldValue("false");
                        }
                    }
                    catch
                    {
                        // Reached, for example, when First finds no property with the requested
                        // name and throws InvalidOperationException.
                        return new StringFieldValue("false");
                    }
                    return val;
                }
            }
            return new StringFieldValue("false");
        }

        #region INotifyProertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }

    /// <summary>
    /// Keyed by the RunType parsed from each element's key.
    /// </summary>
    public class RunTypeLicenses
    {
        public Dictionary<RunType, RunTypeLicense> LicensedRunTypes { get; private set; }

        public RunTypeLicenses(LicensedElement_XML[] xmlData)
        {
            LicensedRunTypes = new Dictionary<RunType, RunTypeLicense>();

            // A null array yields an empty dictionary.
            if( xmlData != null )
            {
                RunTypeLicense workflowLic;
                foreach (LicensedElement_XML xml in xmlData)
                {
                    workflowLic = new RunTypeLicense(xml);
                    // For duplicate run types in one record, the first entry is kept and later
                    // ones are ignored.
                    if (!LicensedRunTypes.Keys.Contains(workflowLic.LicensedRunType))
                    {
                        LicensedRunTypes.Add(workflowLic.LicensedRunType, workflowLic);
                    }
                }
            }
        }

        /// <summary>
        /// The first licence seen for a run type is added. A later one replaces it only when it is
        /// Enabled. Example: if set A has X Disabled and set B has X Enabled, B's entry wins. If A
        /// has X Enabled and B has X Disabled, A's entry stays. Among several Enabled entries, the
        /// last one wins.
        /// </summary>
        public RunTypeLicenses(RunTypeLicenses[] currentActiveLicenses)
        {
            LicensedRunTypes = new Dictionary<RunType, RunTypeLicense>();
            foreach (RunTypeLicenses RunTypeLic in currentActiveLicenses)
            {
                foreach (RunTypeLicense RunTypeLicense in RunTypeLic.LicensedRunTypes.Values)
                {
                    if (LicensedRunTypes.Keys.Contains(RunTypeLicense.LicensedRunType))
                    {
                        //Override the current licensing only if it is set to Enabled.
                        if( RunTypeLicense.Enabled )
                            LicensedRunTypes[RunTypeLicense.LicensedRunType] = RunTypeLicense;
                    }
                    else
                    {
                        LicensedRunTypes.Add(RunTypeLicense.LicensedRunType, RunTypeLicense);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Keyed by GUID, which is the element's Key.
    /// </summary>
    public class WorkflowLicenses
    {
        private Dictionary<string, WorkflowLicense> _LicensedWorkflows = new Dictionary<string, WorkflowLicense>();

        public WorkflowLicenses(LicensedElement_XML[] xmlData)
        {
            WorkflowLicense workflowLic;
            // Unlike RunTypeLicenses, this constructor does not check for null: a null array
            // throws on enumeration. Dictionary.Add throws ArgumentException when two elements
            // share a GUID.
            foreach (LicensedElement_XML element_xml in xmlData)
            {
                workflowLic = new WorkflowLicense(element_xml);
                _LicensedWorkflows.Add(workflowLic.GUID, workflowLic);
            }
        }

        /// <summary>
        /// Applies the same merge rule as RunTypeLicenses: the first entry per GUID is added, and
        /// later entries replace it only when Enabled. It reads the private dictionary of the other
        /// instances, which C# allows within the same class.
        /// </summary>
        public WorkflowLicenses(WorkflowLicenses[] currentActiveLicenses)
        {
            foreach (WorkflowLicenses workflowLic in currentActiveLicenses)
            {
                foreach (WorkflowLicense license in workflowLic._LicensedWorkflows.Values)
                {
                    if (_LicensedWorkflows.Keys.Contains(license.GUID))
                    {
                        //Override the current licensing only if it is set to Enabled.
                        if( license.Enabled )
                            _LicensedWorkflows[license.GUID] = license;
                    }
                    else
                    {
                        _LicensedWorkflows.Add(license.GUID, license);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the live dictionary, so changes made by a caller alter these permissions
        /// directly.
        /// </summary>
        public Dictionary<string, WorkflowLicense> LicensedWorkflows
        {
            get { return this._LicensedWorkflows; }
        }
    }
}
