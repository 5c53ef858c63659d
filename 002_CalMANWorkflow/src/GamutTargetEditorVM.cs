/*
 * Edits colour gamut targets and measures them from a meter through a private calibration context.
 * The view model starts on the first supported gamut as CurrentGamut. It lets the user copy, add
 * or remove gamuts in the configuration manager, and it rebuilds its context whenever master
 * options change. Reads are enqueued on the shared IOManager: a reference-white check, then colour
 * reads whose callbacks write x, y and Yn into CurrentGamut, and optionally a grayscale read that
 * becomes a custom gamma spline. Bindings to grayscale levels and licence permissions keep the
 * black-and-white ramp list and the offered gamma formulas current.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Threading;
using System.Windows;
using System.ComponentModel;

using CalBinding;

using Cal.CalIO;
namespace CalMAN_Workflow
{
    public class GamutTargetEditorVM : PrivateContextVM_Base
    {
        Cal.CalIO.ConfigurationManager configManager;
        Cal.CalIO.ContextManager contextManager;
        #region Configuration Managere

        public ChildWindowBaseVM ChildWindowContext { get; private set; }

        /// <summary>
        /// The handler is attached and GamutContext is created before the bindings are set, because
        /// the grayscale-level callback reads GamutContext.Options. If no gamuts are supported,
        /// CurrentGamut stays null.
        /// </summary>
        public GamutTargetEditorVM(ChildWindowBaseVM childContext) : base(childContext.TheAppContext)
        {
            this.MasterOptionsChanged += new System.EventHandler(ColorEditorVM_MasterOptionsChanged);
            this.ChildWindowContext = childContext;
            this.contextManager = childContext.TheContextManager;
            this.configManager = childContext.TheConfigurationManager;
            this.GamutContext = GetNewContext();
            if (configManager.SupportedGamuts != null && configManager.SupportedGamuts.Count > 0)
            {
                this.CurrentGamut = configManager.SupportedGamuts[0];
            }
            this.SetBinding(AvailableGrayscaleLevelsProperty, new Binding("GamutContext.Options.AvailableGrayscaleLevels") { Source = this });
            this.SetBinding(CurrentLicensedFeaturesProperty, new Binding("LicensedFeatures.CurrentPermissions") { Source = childContext.TheAppContext });
            this.AllGammaFormulas = this.GetGammas();
        }

        /// <summary>
        /// Builds a child of the master options that keeps its own layout-settable colourspace and
        /// isolated-level settings. It then picks the highest available gamut level not above 100
        /// (levels 75, 100 and 110 give 100) and asks the context manager for a context built on
        /// those options.
        /// </summary>
        private CalContext GetNewContext()
        {
            IOptionParent options = this.MasterOptions.GetChildOptions("GamutEditor_Options", WorkflowColorspaceProperties.LayoutSettableColorspaceOptions,
                WorkflowColorspaceProperties.IsolateLevelsOptions);
            options.GamutLevel = options.AvailableGamutLevels.Where(level => level <= 100.0).Max();
            CalContext ret = this.contextManager.GetNewContext(options);
            return ret;
        }

        /// <summary>
        /// The new context is assigned before the old one is disposed, so GamutContext never refers
        /// to a disposed context.
        /// </summary>
        private void ColorEditorVM_MasterOptionsChanged(object sender, EventArgs e)
        {
            CalContext context = this.GamutContext;
            this.GamutContext = this.GetNewContext();
            if (context != null)
                context.Dispose();
        }

        /// <summary>
        /// Setting a different context also raises a change for Options, since Options reads
        /// through GamutContext.
        /// </summary>
        public Cal.CalIO.CalContext GamutContext
        {
            get { return _GamutContext; }
            set
            {
                if (value != _GamutContext)
                {
                    _GamutContext = value;
                    this.OnPropertyChanged("GamutContext");
                    this.OnPropertyChanged("Options");
                }
            }
        } Cal.CalIO.CalContext _GamutContext;

        public AppContext TheAppContext { get { return ChildWindowContext.TheAppContext; } }

        /// <summary>
        /// Bound to GamutContext.Options.AvailableGrayscaleLevels in the constructor; each change
        /// runs UpdateGrayscaleLevels to refilter the ramps.
        /// </summary>
        public static CalBinding.SimpleDependencyProperty AvailableGrayscaleLevelsProperty =
              CalBinding.SimpleDependencyProperty.Register("AvailableLevels", typeof(CalLevels[]),
              typeof(GamutTargetEditorVM), new CalBinding.PropertyChangedCallback(UpdateGrayscaleLevels));

        public WhitePoints[] AvailableWhitePoints
        {
            get { return _AvailableWhitePoints; }
        }
        /// <summary>
        /// Shared by all instances and computed once when the type is first used.
        /// </summary>
        readonly static WhitePoints[] _AvailableWhitePoints = WhitePoints.GetWhitePoints(false);

        public GamutPrimarySet[] AvailablePrimaries
        {
            get { return _AvailablePrimaries; }
        }
        readonly static GamutPrimarySet[] _AvailablePrimaries = GamutPrimarySet.GetAllGamutPrimaries();


        /// <summary>
        /// Dependency-property callback; objects of any other type are ignored.
        /// </summary>
        static void UpdateGrayscaleLevels(SimpleDependencyObject d, CalBinding.DependencyPropertyChangedEventArgs e)
        {
            GamutTargetEditorVM x = d as GamutTargetEditorVM;
            if (x != null)
            {
                x.DoUpdateGrayscaleLevels();
            }
        }

        /// <summary>
        /// Converts 0% and 100% into bit positions for the current bit depth and level range. It
        /// keeps only levels whose pattern mask sets both positions and has more than four active
        /// bits, so a five-step ramp that includes black and white passes while a four-step one
        /// does not. The current selection is then replaced by AvailableLevelsCalculator's best
        /// match among those ramps.
        /// </summary>
        private void DoUpdateGrayscaleLevels()
        {
            int blackLevel = Utility.GetBitFromPercent(0.0, GamutContext.Options.Is8Bit, GamutContext.Options.IsVideoLevels);
            int whiteLevel = Utility.GetBitFromPercent(100.0, GamutContext.Options.Is8Bit, GamutContext.Options.IsVideoLevels);
            BlackAndWhiteRamps =
                GamutContext.Options.AvailableGrayscaleLevels.Where(level => (level.PatternMask[blackLevel] && level.PatternMask[whiteLevel]) && level.PatternMask.CountActiveBits() > 4).ToArray();
            OnPropertyChanged("BlackAndWhiteRamps");

            this.GamutContext.Options.SelectedGrayscaleLevels = AvailableLevelsCalculator.GetBestLevelMatch(GamutContext.Options.SelectedGrayscaleLevels, BlackAndWhiteRamps);
        }

        /// <summary>
        /// The current licensed features.
        /// </summary>
        /// <value>
        /// The current licensed features.
        /// </value>
        public LicensePermissions CurrentLicensedFeatures
        {
            get
            {
                return (LicensePermissions)base.GetValue(GamutTargetEditorVM.CurrentLicensedFeaturesProperty);
            }
            set
            {
                base.SetValue(GamutTargetEditorVM.CurrentLicensedFeaturesProperty, (LicensePermissions)value);
            }
        }

        /// <summary>
        /// The current licensed features property.
        /// </summary>
        /// <value>
        /// The current licensed features property.
        /// </value>
        public static CalBinding.SimpleDependencyProperty CurrentLicensedFeaturesProperty =
            CalBinding.SimpleDependencyProperty.Register("CurrentLicensedFeatures", typeof(LicensePermissions),
            typeof(GamutTargetEditorVM), new CalBinding.PropertyChangedCallback(UpdateGammaFuncs));

        /// <summary>
        /// Rebuilds AllGammaFormulas when the bound licence permissions change, so the offered
        /// formulas follow the licence.
        /// </summary>
        private static void UpdateGammaFuncs(SimpleDependencyObject d, CalBinding.DependencyPropertyChangedEventArgs e)
        {
            GamutTargetEditorVM x = d as GamutTargetEditorVM;
            if (x != null)
            {
                x.AllGammaFormulas = x.GetGammas();
            }
        }

        public CalLevels[] BlackAndWhiteRamps
        {
            get { return _BlackAndWhiteRamps; }
            set
            {
                if (value != _BlackAndWhiteRamps)
                {
                    _BlackAndWhiteRamps = value;
                    this.OnPropertyChanged("BlackAndWhiteRamps");
                }
            }
        }

        private CalLevels[] _BlackAndWhiteRamps;

        /// <summary>
        /// Duplicates CurrentGamut under a localized copy prefix plus the old name, registers the
        /// copy with the configuration manager and selects it. CurrentGamut must be non-null.
        /// </summary>
        public void CopyGamut()
        {
            string name = Localizer.LOC("GAMUT_COPY_OF_") + this.CurrentGamut.GamutName;
            CalGamut newGamut = new CalGamut(name, true, false);
            newGamut.CopyFrom(this.CurrentGamut, false);
            this.configManager.AddColorGamut(newGamut);
            this.CurrentGamut = newGamut;
        }

        /// <summary>
        /// Creates a gamut from NewGamutName and NewGamutIsTemp, registers and selects it, then
        /// resets NewGamutName to the localized untitled name for the next addition.
        /// </summary>
        public void AdNewGamut()
        {
            CalGamut newGamut = new CalGamut(NewGamutName, true, NewGamutIsTemp);
            this.configManager.AddColorGamut(newGamut);
            this.CurrentGamut = newGamut;
            NewGamutName = Localizer.LOC("GAMUT_NEW_UNTITLED");
        }

        /// <summary>
        /// Only editable gamuts are removed. The selection then moves to the previous entry, or to
        /// index 0 when the first entry was removed. With A, B, C and B current, B goes and A is
        /// selected; with A current, A goes and B, now at index 0, is selected.
        /// </summary>
        public void RemoveCurrentGamut()
        {
            if (CurrentGamut.Editable)
            {
                int index = this.configManager.SupportedGamuts.ToList<CalGamut>().IndexOf(CurrentGamut);
                if (index != -1)
                {
                    this.configManager.RemoveColorGamut(CurrentGamut);
                    if (index > 0)
                    {
                        index--;
                    }
                    if (this.configManager.SupportedGamuts.Count > index)
                    {
                        this.CurrentGamut = this.configManager.SupportedGamuts[index];
                    }
                    else
                    {
                        this.CurrentGamut = this.configManager.SupportedGamuts[0];
                    }
                }
            }
        }

        public bool IsQuickMode
        {
            get { return this._IsQuickMode; }
            set { if (_IsQuickMode != value) { _IsQuickMode = value; OnPropertyChanged("IsQuickMode"); } }
        }

        public bool NewGamutIsTemp
        {
            get { return _NewGamutIsTemp; }
            set
            {
                if (value != this._NewGamutIsTemp)
                {
                    _NewGamutIsTemp = value;
                    this.OnPropertyChanged("NewGamutIsTemp");
                }
            }
        } bool _IsQuickMode, _NewGamutIsTemp;

        public string NewGamutName
        {
            get { return _NewGamutName; }
            set
            {
                if (value != _NewGamutName)
                {
                    _NewGamutName = value;
                    this.OnPropertyChanged("NewGamutName");
                }
            }
        } string _NewGamutName;

        public CalGamut CurrentGamut
        {
            get { return _CurrentGamut; }
            set
            {
                if (_CurrentGamut != value)
                {
                    _CurrentGamut = value;
                    this.OnPropertyChanged("CurrentGamut");
                }
            }
        } CalGamut _CurrentGamut;

        public IOptions Options { get { return this.GamutContext.Options; } }
        public ConfigurationManager ConfigManager { get { return this.configManager; } }
        #endregion

        /// <summary>
        /// Creates a new gamut named after the temp gamut label and the current date, copied from the
        /// master options' gamut coordinates, and sets it as the Current gamut.
        /// </summary>
        public void SetCurrentGamutToNewTempGamut()
        {
            string name = string.Format("{0} - {1}", Localizer.LOC("GAMUT_TEMP_GAMUT"), System.DateTime.Now.ToShortDateString());
            CalGamut newGamut = new CalGamut(name, true, false);
            newGamut.CopyFrom(this.MasterOptions.GamutCoordinates);
            this.configManager.AddColorGamut(newGamut);
            this.CurrentGamut = newGamut;
        }

        #region IO

        /// <summary>
        /// Sets the current gamut to a new temp gamut, with options for a quick read.
        /// </summary>
        /// <param name="useMeasuredGamma">If set to <c>true</c> [use measured gamma].</param>
        public void SetupQuickGamut(bool useMeasuredGamma)
        {
            // Reuses AdNewGamut, so the new gamut takes NewGamutName and NewGamutIsTemp, and the
            // name is reset afterwards.
            AdNewGamut();
            // With secondaries calculated, ReadAllGamutData skips the cyan, magenta and yellow
            // reads; a measured white point makes it read white first.
            this.CurrentGamut.CalculateSecondaries = true;
            this.CurrentGamut.CalculateYn = true;
            this.CurrentGamut.White.WhitePointType = WhitePointTargets.Measured;
            // Special_Measured makes ReadAllGamutData finish with a grayscale read; null leaves
            // the gamma unset and skips that read.
            if (useMeasuredGamma)
            {
                this.CurrentGamut.GammaFormula = (GammaFormulas?)GammaFormulas.Special_Measured;
            }
            else
            {
                this.CurrentGamut.GammaFormula = null;
            }
        }

        /// <summary>
        /// Set once the reference-white check has been enqueued; ReadAllGamutData clears it so each
        /// batch of reads starts with one check.
        /// </summary>
        private bool CheckedRefWhite;

        /// <summary>
        /// Reads the ref white point, colors, and gamma
        /// </summary>
        /// <returns></returns>
        public System.Threading.ManualResetEvent ReadAllGamutData()
        {
            // Enqueue order: white (only for a measured white point), red, green and blue, then
            // magenta, yellow and cyan unless secondaries are calculated, then grayscale for a
            // measured gamma. The returned handle belongs to the last command enqueued, e.g. blue
            // when secondaries are calculated and the gamma is not measured.
            this.CurrentGamut.GamutCopyInProgress = true;
            this.CheckedRefWhite = false;

            if (this.CurrentGamut.White.WhitePointType == WhitePointTargets.Measured)
            {
                ReadSingle(GamutColor.White);
            }
            ReadSingle(GamutColor.Red);
            ReadSingle(GamutColor.Green);
            System.Threading.ManualResetEvent returnHandle = ReadSingle(GamutColor.Blue);
            if (!CurrentGamut.CalculateSecondaries)
            {
                ReadSingle(GamutColor.Magenta);
                ReadSingle(GamutColor.Yellow);
                returnHandle = ReadSingle(GamutColor.Cyan);
            }

            if (this.CurrentGamut.GammaFormula != null)
            {
                if (this.CurrentGamut.GammaFormula.Value == GammaFormulas.Special_Measured)
                {
                    returnHandle = ReadAndSetCustomGamma();
                }
            }

            this.CurrentGamut.GamutCopyInProgress = false;
            return returnHandle;
        }

        /// <summary>
        /// Reads a color from the meter.
        /// </summary>
        /// <param name="color">The color to read.</param>
        /// <returns></returns>
        public System.Threading.ManualResetEvent ReadSingle(GamutColor color)
        {
            // The first call after CheckedRefWhite is cleared enqueues the reference-white reading
            // ahead of this colour read; later calls skip it.
            this.Check_ReferenceWhite();
            // The colour's enum value is the reading index, and the same colour is passed as
            // callback state so SetColorFromRead knows which slot to fill.
            MeterCommand meterAction = new MeterCommand(RunType.sync, MeterCommandTypes.Reading, (int)color);
            ContextIOCommand readCommand = new ContextIOCommand(meterAction, this.GamutContext, SetColorFromRead, color);

            IOManager.Instance.EnqueueSyncCommand(readCommand);
            return readCommand.WaitHandle;
        }

        public void Check_ReferenceWhite()
        {
            if (this.CheckedRefWhite == false)
            {
                this.CheckedRefWhite = true;
                MeterCommand checkRefWhite = new MeterCommand(RunType.sync, MeterCommandTypes.Reading, 7);  // the 7 here is no gamut color; no gamut color so that it leads to no set.
          
                // With no callback and no state, this reading updates nothing in CurrentGamut.
                ContextIOCommand cmd = new ContextIOCommand(checkRefWhite, this.GamutContext, (System.Threading.SendOrPostCallback)null, null);
                IOManager.Instance.EnqueueSyncCommand(cmd);
            }
        }

        /// <summary>
        /// Runs after a read completes and fetches the measurement stored under the colour's index
        /// in the context's gamut data. White takes only chromaticity x and y, the six primary and
        /// secondary colours also take Yn, and any other value is ignored.
        /// </summary>
        private void SetColorFromRead(object colorAsObject)
        {
            GamutColor color = (GamutColor)colorAsObject;
            MeasureDataPoint reading = this.GamutContext.Data.GamutData.GetSingleMeasure((int)color);
            switch (color)
            {
                case GamutColor.White:
                    this.CurrentGamut.White.SetAll(reading.x, reading.y);
                    break;
                case GamutColor.Red:
                case GamutColor.Green:
                case GamutColor.Blue:
                case GamutColor.Cyan:
                case GamutColor.Yellow:
                case GamutColor.Magenta:
                    this.CurrentGamut.GetColorInfo(color).SetAll(reading.x, reading.y, reading.Yn);
                    break;
            }
        }

        /// <summary>
        /// Reads the grayscale ramp, and sets the CurrentGamut to have the current grayscale info
        /// with a static curve.
        /// </summary>
        /// <returns>The handle indicating when the reads are complete.</returns>
        public System.Threading.ManualResetEvent ReadAndSetCustomGamma()
        {
            // Unlike the colour reads, this meter command is asynchronous; its completion callback
            // builds the custom spline and is flagged to run as a send rather than a post.
            MeterCommand grayMeterCmd = new MeterCommand(RunType.async, MeterCommandTypes.GrayscalePoints);
            ContextIOCommand grayCmd = new ContextIOCommand(grayMeterCmd, this.GamutContext, SetCustomGamutFromData, null);
            grayCmd.RunCallBackAsSend = true;
            IOManager.Instance.EnqueueSyncCommand(grayCmd);
            return grayCmd.WaitHandle;
        }

        /// <summary>
        /// Normalizes each grayscale Y into the 0 to 1 range against the measured span and pairs it
        /// with the stimulus percent. With Y_Min 0.1 and Y_Max 100.1, a reading of 50.1 maps to
        /// 0.5. The darkest reading maps to 0 and is raised to 1E-08, so no output is zero.
        /// </summary>
        private void SetCustomGamutFromData(object obj)
        {
            double maxY = this.GamutContext.Data.GrayScaleData.Y_Max;
            double minY = this.GamutContext.Data.GrayScaleData.Y_Min;
            double yRange = maxY - minY;
            List<double> inputs = new List<double>();
            List<double> outputs = new List<double>();
            double nextOutput;
            foreach (MeasureDataPoint reading in this.GamutContext.Data.GrayScaleData.Measurements)
            {
                inputs.Add(reading.StimulusPercent);
                nextOutput = (reading.Y - minY) / yRange;
                if (nextOutput < 1E-08)
                {
                    nextOutput = 1E-08;
                }
                outputs.Add(nextOutput);
            }
            this.CurrentGamut.CustomGammaData = new CustomGammaSpline(CurrentGamut.GamutName, inputs, outputs);
            // The spline is editable only when the gamut is not temporary.
            this.CurrentGamut.CustomGammaData.SetEditable(this.CurrentGamut.Temporary == false);
        }

        /// <summary>
        /// Makes CurrentGamut the gamut target of the master options.
        /// </summary>
        public void SetCurrentGamutAsDefault()
        {
            this.MasterOptions.GamutCoordinates = this.CurrentGamut;
        }
        #endregion

        #region Gammas
        public GammaFormulaPair[] AllGammaFormulas
        {
            get { return _AllGammaFormulas; }
            set
            {
                if (value != _AllGammaFormulas)
                {
                    _AllGammaFormulas = value;
                    this.OnPropertyChanged("AllGammaFormulas");
                }
            }
        } GammaFormulaPair[] _AllGammaFormulas;

        /// <summary>
        /// Builds the gamma list with a leading none entry (a null formula), then each
        /// GammaFormulas value. When licence permissions exist, a formula listed in LicensedGammas
        /// is kept only if enabled, while an unlisted one is kept; with no permissions, all are
        /// kept. So a formula listed as disabled is dropped, but an unlisted one stays.
        /// </summary>
        private GammaFormulaPair[] GetGammas()
        {
            List<GammaFormulaPair> ret = new List<GammaFormulaPair>();

            ret.Add(new GammaFormulaPair(null));

            GammaFormulas[] allGammas = (GammaFormulas[])Enum.GetValues(typeof(GammaFormulas));
            foreach (GammaFormulas gamma in allGammas)
            {
                if (this.CurrentLicensedFeatures != null)
                {
                    if (this.CurrentLicensedFeatures.Gammas.LicensedGammas.ContainsKey((int)gamma))
                    {
                        if (this.CurrentLicensedFeatures.Gammas.LicensedGammas[(int)gamma].Enabled)
                        {
                            ret.Add(new GammaFormulaPair(gamma));
                        }
                    }
                    else
                    {
                        ret.Add(new GammaFormulaPair(gamma));
                    }
                }
                else
                {
                    ret.Add(new GammaFormulaPair(gamma));
                }
            }

            return ret.ToArray();
        }
        #endregion

        /// <summary>
        /// Detaches the master-options handler; the new delegate removes the one attached in the
        /// constructor because delegates compare by target and method.
        /// </summary>
        protected override void DisposeManaged()
        {
            this.MasterOptionsChanged -= new System.EventHandler(ColorEditorVM_MasterOptionsChanged);
            base.DisposeManaged();
        }
    }

    /// <summary>
    /// Pairs a nullable gamma formula with its localized display name for selection lists; a null
    /// formula stands for none.
    /// </summary>
    public class GammaFormulaPair
    {
        public GammaFormulas? Formula { get; private set; }
        public string DisplayName { get; private set; }

        public GammaFormulaPair(GammaFormulas? formula)
        {
            this.Formula = formula;
            if (formula.HasValue)
            {
                // The enum value's name serves as the localization key.
                this.DisplayName = Localizer.LOC(formula.ToString());
            }
            else
            {
                this.DisplayName = Localizer.LOC("GAMMA_FORMULA_NONE");
            }
        }
    }
}
