/*
 * Presents the choice of calibration run type, limited to the requested types that the current
 * license enables. A binding ties CurrentRunTypeLicenses to the app context's licensed run types.
 * Each change reruns SetupRunTypes, which rebuilds SupportedRunTypes and the per-type enabled
 * flags and moves CurrentRunType onto a supported entry. A coercion callback keeps every
 * assignment to CurrentRunType inside SupportedRunTypes. SaveData and RestoreData round-trip the
 * choice as the enum name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalBinding;
using Cal.CalIO;

namespace CalMAN_Workflow
{
    public class RunTypeProperty : PropertiesControlVM
    {
        /// <summary>
        /// Bound in InitProperty. Its change callback, UpdateSupportedRunTypes, rebuilds the
        /// supported list whenever the licensed run types object is replaced.
        /// </summary>
        public static readonly SimpleDependencyProperty CurrentRunTypeLicensesProperty = SimpleDependencyProperty.Register("CurrentRunTypeLicenses", typeof(RunTypeLicenses), typeof(RunTypeProperty), new PropertyChangedCallback(UpdateSupportedRunTypes), (CoerceValueCallback)null, null);

        private AppContext CurrentAppContext;
        public RunTypeProperty(RunType[] supportedRunTypes, AppContext currentAppContext)
        {
            this.CurrentAppContext = currentAppContext;
            InitProperty(supportedRunTypes, null);
        }

        public RunTypeProperty(RunType[] supportedRunTypes, AppContext currentAppContext, ChildWindowSaved restoreData)
        {
            this.CurrentAppContext = currentAppContext;
            InitProperty(supportedRunTypes, restoreData);
        }


        private void InitProperty(RunType[] supportedRunTypes, ChildWindowSaved restoreData)
        {
            this.RequestedSupportedRunTypes = supportedRunTypes;
            // The binding is set before SetupRunTypes, so licenses the binding supplies at once
            // are used by the first filtering. RestoreData comes last because it checks
            // SupportedRunTypes, which stays null until SetupRunTypes has run.
            BindingOperations.SetBinding(this, CurrentRunTypeLicensesProperty, new Binding("LicensedFeatures.CurrentPermissions.RunTypes") { Source = CurrentAppContext });
            SetupRunTypes();
            RestoreData(restoreData);
        }

        private void SetupRunTypes()
        {
            List<RunType> runTypes = new List<RunType>();
            // With no license object, every requested type is offered. Otherwise a type is kept
            // only if it has a license entry marked Enabled. Order follows the requested array:
            // requested {Gamut, Grayscale, Spectrum} with only Grayscale and Spectrum enabled
            // gives {Grayscale, Spectrum}.
            if(this.CurrentRunTypeLicenses != null)
            {
                foreach(var t in RequestedSupportedRunTypes)
                {
                    if(CurrentRunTypeLicenses.LicensedRunTypes.Keys.Contains(t) && CurrentRunTypeLicenses.LicensedRunTypes[t].Enabled)
                    {
                        runTypes.Add(t);
                    }
                }
            }
            else
            {
                runTypes.AddRange(RequestedSupportedRunTypes);
            }
            this.SupportedRunTypes = runTypes.ToArray();

            // Flags for the view. Three of them map to differently named run types: CubeEnabled to
            // Arb, ColorCheckerEnabled to AutoChecker, and UniformityEnabled to Uniformity3X3.
            GrayscaleEnabled = this.SupportedRunTypes.Contains(RunType.Grayscale);
            GamutEnabled = this.SupportedRunTypes.Contains(RunType.Gamut);
            SpectrumEnabled = this.SupportedRunTypes.Contains(RunType.Spectrum);
            GamutLuminanceEnabled = this.SupportedRunTypes.Contains(RunType.GamutLuminance);
            GamutSaturationEnabled = this.SupportedRunTypes.Contains(RunType.GamutSaturation);
            CubeEnabled = this.SupportedRunTypes.Contains(RunType.Arb);
            ColorCheckerEnabled = this.SupportedRunTypes.Contains(RunType.AutoChecker);
            UniformityEnabled = this.SupportedRunTypes.Contains(RunType.Uniformity3X3);
            HistoryEnabled = this.SupportedRunTypes.Contains(RunType.History);


            // Moves the selection off a type that is no longer offered; for example, supported
            // {Gamut, Spectrum} with CurrentRunType Grayscale becomes Gamut. With an empty list
            // the selection is left as it is.
            if (this.SupportedRunTypes.Length > 0 && !this.SupportedRunTypes.Contains(CurrentRunType))
            {
                this.CurrentRunType = this.SupportedRunTypes[0];
            }
        }

        public RunType[] SupportedRunTypes { get; private set; }
        protected RunType[] RequestedSupportedRunTypes { get; private set; }

        #region property keys
        private const string RUNTYPE_KEY = "RunType";
        #endregion

        public override void RestoreData(ChildWindowSaved restoreData)
        {
            if (restoreData == null)
            {
                return;
            }
            var runTypeSavedProp = restoreData.Properties.FindNode(RUNTYPE_KEY);
            if(runTypeSavedProp != null)
            {
                try
                {
                    // Enum.Parse throws for text that is not a RunType name; the catch then
                    // selects the first supported type, or the enum default if there is none. A
                    // valid name that is not supported leaves the current selection unchanged.
                    RunType saveRunType = (RunType)Enum.Parse(typeof(RunType), runTypeSavedProp.Value);
                    if (SupportedRunTypes.Contains(saveRunType))
                    {
                        this.CurrentRunType = saveRunType;
                    }
                }catch
                {
                    this.CurrentRunType = SupportedRunTypes.FirstOrDefault();
                }
            }
        }

        public override void SaveData(ChildWindowSaved saveData)
        {
            // Stores the enum name so that RestoreData can parse it back.
            saveData.Properties.Add(new ChildWindowSavedProperty(RUNTYPE_KEY, this.CurrentRunType.ToString()));
        }

        #region CurrentRunType


        /// <summary>
        /// Defaults to Grayscale. RunTypeUpdated raises CurrentRunType for the view, and
        /// CheckNewRunType coerces each new value.
        /// </summary>
        public static readonly SimpleDependencyProperty CurrentRunTypeProperty =
            SimpleDependencyProperty.Register("CurrentRunType", typeof(RunType), typeof(RunTypeProperty), new PropertyChangedCallback(RunTypeUpdated), new CoerceValueCallback(CheckNewRunType), RunType.Grayscale);
        public RunType CurrentRunType
        {
            get
            {
                object val = this.GetValue(CurrentRunTypeProperty);
                // Falls back to Grayscale when the stored value is not a RunType.
                if (!(val is RunType))
                {
                    val = RunType.Grayscale;
                }
                return (RunType)val;
            }
            set
            {
                this.SetValue(CurrentRunTypeProperty, value);
            }
        }

        private static void RunTypeUpdated(SimpleDependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            RunType newRunType = (RunType)e.NewValue;
            (d as RunTypeProperty).OnPropertyChanged("CurrentRunType");
        }

        private static object CheckNewRunType(SimpleDependencyObject d, object value)
        {
            RunTypeProperty runTypeProp = d as RunTypeProperty;
            RunType newRunType = (RunType)value;
            // Coercion order: accept the new value if it is supported, otherwise keep the current
            // one if that is supported, otherwise take the first supported type, or the enum
            // default when the list is empty. For supported {Gamut, Spectrum}, assigning Grayscale
            // while Spectrum is current keeps Spectrum.
            if (runTypeProp.SupportedRunTypes.Contains(newRunType))
            {
                return newRunType;
            }
            else if (runTypeProp.SupportedRunTypes.Contains(runTypeProp.CurrentRunType))
            {
                return runTypeProp.CurrentRunType;
            }
            else
            {
                return runTypeProp.SupportedRunTypes.FirstOrDefault();
            }
        }
        #endregion

        #region UpdateSupportedRunTypes
        public RunTypeLicenses CurrentRunTypeLicenses
        {
            get
            {
                return (RunTypeLicenses)this.GetValue(CurrentRunTypeLicensesProperty);
            }
            set
            {
                this.SetValue(CurrentRunTypeLicensesProperty, value);
            }
        }
        private static void UpdateSupportedRunTypes(SimpleDependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // The change callback is static, so it casts back to the instance; an owner that is
            // not a RunTypeProperty is ignored.
            RunTypeProperty obj2 = obj as RunTypeProperty;
            if (obj2 != null)
            {
                obj2.SetupRunTypes();
            }
        }

        #endregion


        #region CanExecuteChanges
        /// <summary>
        /// Each flag raises its own change notice only when its value actually flips. A license
        /// update that leaves a type's availability unchanged sends no notice for that type.
        /// </summary>
        private bool _GrayscaleEnabled;
        public bool GrayscaleEnabled { get { return _GrayscaleEnabled; } set { if (_GrayscaleEnabled != value) { _GrayscaleEnabled = value; OnPropertyChanged("GrayscaleEnabled"); } } }

        private bool _GamutEnabled;
        public bool GamutEnabled { get { return _GamutEnabled; } set { if (_GamutEnabled != value) { _GamutEnabled = value; OnPropertyChanged("GamutEnabled"); } } }

        private bool _SpectrumEnabled;
        public bool SpectrumEnabled { get { return _SpectrumEnabled; } set { if (_SpectrumEnabled != value) { _SpectrumEnabled = value; OnPropertyChanged("SpectrumEnabled"); } } }

        private bool _GamutLuminanceEnabled;
        public bool GamutLuminanceEnabled { get { return _GamutLuminanceEnabled; } set { if (_GamutLuminanceEnabled != value) { _GamutLuminanceEnabled = value; OnPropertyChanged("GamutLuminanceEnabled"); } } }

        private bool _GamutSaturationEnabled;
        public bool GamutSaturationEnabled { get { return _GamutSaturationEnabled; } set { if (_GamutSaturationEnabled != value) { _GamutSaturationEnabled = value; OnPropertyChanged("GamutSaturationEnabled"); } } }

        private bool _CubeEnabled;
        public bool CubeEnabled { get { return _CubeEnabled; } set { if (value != _CubeEnabled) { _CubeEnabled = value; OnPropertyChanged("CubeEnabled"); } } }

        private bool _ColorCheckerEnabled;
        public bool ColorCheckerEnabled { get { return _ColorCheckerEnabled; } set { if (_ColorCheckerEnabled != value) { _ColorCheckerEnabled = value; OnPropertyChanged("ColorCheckerEnabled"); } } }

        private bool _UniformityEnabled;
        public bool UniformityEnabled { get { return _UniformityEnabled; } set { if (value != _UniformityEnabled) { _UniformityEnabled = value; OnPropertyChanged("UniformityEnabled"); } } }

        private bool _HistoryEnabled;
        public bool HistoryEnabled { get { return _HistoryEnabled; } set { if (_HistoryEnabled != value) { _HistoryEnabled = value; OnPropertyChanged("HistoryEnabled"); } } }
        #endregion
    }
}
