/*
 * Builds the list of 3D LUT calibration complexity choices that a display's cube hardware allows,
 * and turns the chosen one into a calibration command. The constructor limits the cube's native
 * LUT points to the range in Options and decides IsValidHardware from the available cube
 * descriptions. It then calls SetupAvailableOptions, which picks a branch by how many native
 * indexes the cube has and stores the list and its default in AvailableSettings and
 * CurrentCubeSettings. Changing LimitToReferenceWhite reruns both the range scoping and the list
 * build, which replaces the current selection with the new default. GetCommand copies the current
 * selection into Options and builds a virtual or hardware LUT command from it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Cal.CalIO;

namespace CalMAN_Workflow
{
    public class CubeAutoCalSetup : INotifyPropertyChanged, IAutoCalSetting
    {
        #region Backing Members

        /// <summary>
        /// Starts true, so the cube stage stays off until something sets IsCancled to false.
        /// </summary>
        private bool _IsCancled = true;

        public IOptions Options
        {
            get;
            private set;
        }

        public DisplayHardwareResponse Display
        {
            get;
            private set;
        }

        public bool IsValidHardware
        {
            get;
            private set;
        }

        public bool RangeMismatch
        {
            get;
            private set;
        }


        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Constructor
        /// <summary>
        /// Any exception in the steps below is caught. The object then reports invalid hardware and
        /// a range mismatch, with an empty settings list and no current setting, and construction
        /// still succeeds. LimitToReferenceWhite is still false here, so the first scoping keeps
        /// the levels above reference white.
        /// </summary>
        public CubeAutoCalSetup(DisplayHardwareResponse display, IOptions currentOptions)
        {

            try
            {
                Display = display;

                Options = currentOptions;

                RangeScopedNativeLevels =  GetScopedOptions(display.Cube_LUT.NativeLUTPoints, Options, LimitToReferenceWhite);

                // Computed only here, so later changes to LimitToReferenceWhite do not refresh it.
                IsAbove100PercVideo = HasAbove100Video(display.Cube_LUT.NativeLUTPoints);

                // Kept in step with RangeScopedNativeLevels; the LimitToReferenceWhite setter
                // recomputes both together.
                _8Bit_RangeScopedNativeLevels = Utility.Get_8Bit_Array(RangeScopedNativeLevels);

                // With exactly one cube description, only a display-chain description leaves the
                // cube stage disabled.
                if (Options.AvailableCubeDescriptions.Count == 1)
                {
                    if (Options.AvailableCubeDescriptions[0].CubeType == CubeDescriptionTypes.DisplayChain)
                    {
                        // DisplayChainCube are not valid when simulated
                        IsValidHardware = false;
                    }
                    else
                    {
                        IsValidHardware = true;
                    }
                }
                else
                {
                    IsValidHardware = true;
                }

                // SetupAvailableOptions can still turn IsValidHardware off when the cube reports
                // no native indexes.
                if (IsValidHardware)
                {
                    SetupAvailableOptions();

                    // A default name is made only when the existing path is marked invalid or is
                    // blank. The year, month, day, hour and minute are joined with no padding or
                    // separators.
                    if (!display.OutputPathIsValid || String.IsNullOrWhiteSpace(display.OutputPath))
                    {
                        DateTime dt = DateTime.Now;

                        display.OutputPath = String.Format("3D LUT {0}{1}{2}{3}{4}", dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute);
                    }
                }
            }
            catch (Exception )
            {

                IsValidHardware = false;
                RangeMismatch = true;
                AvailableSettings = new CubeComplexitySettingBase[0];

            }
        }

        #endregion

        #region Convenience Settings

        /// <summary>
        /// Assigning the current value again raises no PropertyChanged event; the other notifying
        /// properties below use the same guard.
        /// </summary>
        public bool IsCancled 
        {
            get { return _IsCancled; }
            set
            {
                if (value != _IsCancled)
                {
                    _IsCancled = value;
                    OnPropertyChanged("IsCancled");
                }
            }
        }

        /// <summary>
        /// Chooses the complexity options by native index count. With none, the hardware is marked
        /// invalid and the list is left empty with no default. Fewer than 17 uses the native levels
        /// directly through BuildHardwareMappedLevels, and 17 or more uses a spaced virtual ramp.
        /// Every call replaces AvailableSettings and resets CurrentCubeSettings to the returned
        /// default, discarding any earlier choice.
        /// </summary>
        private CubeComplexitySettingBase SetupAvailableOptions()
        {
            CubeComplexitySettingBase defaultOption = null;

            List<CubeComplexitySettingBase> availableSettings = new List<CubeComplexitySettingBase>();

            // are there any values we support for the hardware cube
            if (Display.Cube_LUT.NativeIndexes.Length == 0)
            {
                IsValidHardware = false;
            }
            // check for cubes that are common and less than 17 steps
            else if (Display.Cube_LUT.NativeIndexes.Length < 17)
            {
                BuildHardwareMappedLevels(availableSettings, out defaultOption);
            }
            // check for cubes that are common and and 17 steps or greater
            else
            {
                // For large cubes the candidate levels come from GetBitSpacedRamp over the video
                // or full range, not from the native mask.
                BitArray virtualRange = Cal.CalIO.BaseOptions.GetBitSpacedRamp(Options.IsVideoLevels, LimitToReferenceWhite);

                string smallCount = InternalPointCounts._4_EOP.ToString();
                string largeCount = InternalPointCounts._7_EOP.ToString();

                // Point counts grow with the range. Full range keeps the _4_EOP and _7_EOP names,
                // video levels up to reference white use 6 and 8, and video levels that include
                // levels above white use 7 and 9.
                if (Options.IsVideoLevels && !LimitToReferenceWhite)
                {
                    smallCount = "7_EOP";
                    largeCount = "9_EOP";
                }
                else if (Options.IsVideoLevels && LimitToReferenceWhite)
                {
                    smallCount = "6_EOP";
                    largeCount = "8_EOP";
                }

                // The list order is small, medium (the default), large, ramps only, then custom;
                // every ramp option here passes the same 0.5 as its third argument.
                availableSettings.Add(new LuminaceRampComplexitySetting(virtualRange, InternalPointCounts._3_EOP.ToString(), 0.5, CubeAutoCalComplexity.VirtualLUT_Small, Options));

                defaultOption = new LuminaceRampComplexitySetting(virtualRange, smallCount, 0.5, CubeAutoCalComplexity.VirtualLUT_Medium, Options);
                availableSettings.Add(defaultOption);

                availableSettings.Add(new LuminaceRampComplexitySetting(virtualRange, largeCount, 0.5, CubeAutoCalComplexity.VirtualLUT_Large, Options));

                availableSettings.Add(new LuminaceRampComplexitySetting(virtualRange, InternalPointCounts._0_EOP.ToString(), 0.5, CubeAutoCalComplexity.VirtualLUT_RampsOnly, Options));

                availableSettings.Add(new CustomComplexitySetting(Options));
            }

            AvailableSettings = availableSettings.ToArray();

            CurrentCubeSettings = defaultOption;

            return defaultOption;
        }

        /// <summary>
        /// Builds options for cubes with fewer than 17 native indexes. Under 9 indexes the full
        /// option is the default, and a custom option is added only for 6 to 8 indexes. From 9 to
        /// 16 the small option uses a halved ramp and medium is the default. SetCustomDe is then
        /// called on each option, a step the 17-or-more branch of SetupAvailableOptions does not
        /// take.
        /// </summary>
        private void BuildHardwareMappedLevels(List<CubeComplexitySettingBase> availableSettings, out CubeComplexitySettingBase selectedSetting)
        {
            if (Display.Cube_LUT.NativeIndexes.Length < 9)
            {
                selectedSetting = new LuminaceRampComplexitySetting(RangeScopedNativeLevels, InternalPointCounts._32767.ToString(), 0.5, CubeAutoCalComplexity.VirtualLUT_Full, Options);
                availableSettings.Add(selectedSetting);

                availableSettings.Add(new LuminaceRampComplexitySetting(RangeScopedNativeLevels, InternalPointCounts._0_EOP.ToString(), 0.5, CubeAutoCalComplexity.VirtualLUT_RampsOnly, Options));

                if (Display.Cube_LUT.NativeIndexes.Length > 5)
                {
                    availableSettings.Add(new CustomComplexitySetting(Options));
                }
            }
            else
            {
                // Example: 9 active levels become 5, because HalveRamp keeps the first, the last
                // and every even-positioned level between them.
                BitArray halfRamp = HalveRamp(RangeScopedNativeLevels);
                availableSettings.Add(new LuminaceRampComplexitySetting(halfRamp, InternalPointCounts._3_EOP.ToString(), 0.5, CubeAutoCalComplexity.VirtualLUT_Small, Options));

                selectedSetting = new LuminaceRampComplexitySetting(RangeScopedNativeLevels, InternalPointCounts._3_EOP.ToString(), 0.5, CubeAutoCalComplexity.VirtualLUT_Medium, Options);
                availableSettings.Add(selectedSetting);

                availableSettings.Add(new LuminaceRampComplexitySetting(RangeScopedNativeLevels, InternalPointCounts._32767.ToString(), 0.5, CubeAutoCalComplexity.VirtualLUT_Full, Options));

                availableSettings.Add(new LuminaceRampComplexitySetting(RangeScopedNativeLevels, InternalPointCounts._0_EOP.ToString(), 0.5, CubeAutoCalComplexity.VirtualLUT_RampsOnly, Options));

                availableSettings.Add(new CustomComplexitySetting(Options));
            }

            foreach (var option in availableSettings)
            {
                option.SetCustomDe();
            }

        }

        /// <summary>
        /// Returns the result of Utility.Get_8Bit_Array on the native mask, with levels outside the
        /// chosen range cleared. With video levels, indexes below BlackLevel are cleared, so
        /// BlackLevel 16 clears 0 through 15. The upper clear applies only when
        /// limitToReferenceWhite is also set, and full-range options pass through both loops
        /// unchanged.
        /// </summary>
        private static BitArray GetScopedOptions(BitArray nativeMask, IOptions currentOptions, bool limitToReferenceWhite)
        {

            BitArray refWhiteRange = Utility.Get_8Bit_Array(nativeMask);

            // clear unused points for range mid the black and white points
            if (currentOptions.IsVideoLevels)
            {
                for (int i = 0; i < currentOptions.BlackLevel; i++)
                {
                    refWhiteRange[i] = false;
                }

            }

            // just get the range for the reference white
            if (limitToReferenceWhite && currentOptions.IsVideoLevels)
            {
                // Clears above WhiteLevel; with WhiteLevel 235 that is levels 236 to 255.
                for (int i = currentOptions.WhiteLevel + 1; i < refWhiteRange.Length; i++)
                {
                    refWhiteRange[i] = false;
                }
            }

            return refWhiteRange;
        }

        /// <summary>
        /// Reports whether any level from 236 upward is set in the 8-bit form of the mask. The 236
        /// bound is fixed here and does not follow Options.WhiteLevel.
        /// </summary>
        private static bool HasAbove100Video(BitArray nativeMask)
        {
            BitArray refWhiteRange = Utility.Get_8Bit_Array(nativeMask);

            for (int i = 236; i < refWhiteRange.Length; i++)
            {
                if (refWhiteRange[i])
                {
                    return true;
                }
            }

            return false;
        }

        #endregion

        #region Properties

        public bool IsAbove100PercVideo
        {
            get;
            private set;
        }

        private CubeComplexitySettingBase[] _AvailableSettings;
        /// <summary>
        /// Compared by reference, so assigning a new array notifies even when its contents match
        /// the old one.
        /// </summary>
        public CubeComplexitySettingBase[] AvailableSettings
        {
            get 
            {
                return _AvailableSettings; 
            }
            set
            {
                if (value != _AvailableSettings)
                {
                    _AvailableSettings = value;
                    OnPropertyChanged("AvailableSettings");
                }
            }
        }

        private CubeComplexitySettingBase _CurrentCubeSettings;
        /// <summary>
        /// Null when the hardware is invalid or construction failed; GetCommand then uses a zero
        /// threshold and skips copying the selection into Options.
        /// </summary>
        public CubeComplexitySettingBase CurrentCubeSettings
        {
            get
            {
                return _CurrentCubeSettings;
            }
            set
            {
                if (value != _CurrentCubeSettings)
                {
                    _CurrentCubeSettings = value;
                    OnPropertyChanged("CurrentCubeSettings");
                }
            }
        }

        private bool _LimitToReferenceWhite;
        /// <summary>
        /// The change notification fires before the levels and options are rebuilt, so listeners
        /// reading AvailableSettings at that moment still see the old list. A later
        /// AvailableSettings notification follows the rebuild.
        /// </summary>
        public bool LimitToReferenceWhite
        {
            get
            {
                return _LimitToReferenceWhite;
            }
            set
            {
                if (value != _LimitToReferenceWhite)
                {
                    _LimitToReferenceWhite = value;
                    OnPropertyChanged("LimitToReferenceWhite");
                    RangeScopedNativeLevels = GetScopedOptions(Display.Cube_LUT.NativeLUTPoints, Options, _LimitToReferenceWhite);
                    _8Bit_RangeScopedNativeLevels = Utility.Get_8Bit_Array(RangeScopedNativeLevels);
                    SetupAvailableOptions();
                }
            }
        }

        private bool _AdjustWhiteLuminance = true;
        public bool AdjustWhiteLuminance
        {
            get
            {
                return _AdjustWhiteLuminance;
            }
            set
            {
                if (value != _AdjustWhiteLuminance)
                {
                    _AdjustWhiteLuminance = value;
                    OnPropertyChanged("AdjustWhiteLuminance");
                }
            }
        }


        private bool _PersistVirtualLUT;
        /// <summary>
        /// Passed only to the virtual LUT command; the hardware LUT branch of GetCommand does not
        /// take it.
        /// </summary>
        public bool PersistVirtualLUT
        {
            get
            {
                return _PersistVirtualLUT;
            }
            set
            {
                if (value != _PersistVirtualLUT)
                {
                    _PersistVirtualLUT = value;
                    OnPropertyChanged("PersistVirtualLUT");
                }
            }
        }

        /// <summary>
        /// Native LUT points limited to the current range; the source of the hardware-mapped
        /// options built when the cube has fewer than 17 indexes.
        /// </summary>
        private BitArray RangeScopedNativeLevels;

        private BitArray _8Bit_RangeScopedNativeLevels;

        #endregion

        #region Methods

        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #region IAutoCalSetting Implimentation

        /// <summary>
        /// Shows a message and returns null when automated control is not licensed. Otherwise
        /// returns the cube command wrapped in a ContextIOCommand together with the IO context.
        /// </summary>
        public ICalCommand GetCommand(AppContext theAppContext, CalContext IO_Context)
        {
            if (!theAppContext.LicensedFeatures.CurrentPermissions.Features.AutomatedControl)
            {

                UI_IUserInteraction.ShowUserMessage(Localizer.LOC("LICENSE_UNLICENSED_AUTOCAL"), "", System.Windows.Forms.MessageBoxIcon.Information);
                return null;
            }




            // Without a current setting (hardware judged invalid) there is no threshold: 0.
            double deTarget = CurrentCubeSettings != null ? CurrentCubeSettings.dEThreshold : 0;

            // maxDE equals the target, except that it is forced to 0 for cubes under 9 native
            // indexes that have a valid selection.
            double maxDE = deTarget;

            DeltaEFormulas formula = IO_Context.Options.UI_Options.CubeDeltaEFormula;

            // Writes the chosen cube description, and its controller's saved state, into Options
            // before the command is built.
            if (CurrentCubeSettings != null && IsValidHardware)
            {
                Options.SelectedCubeDescription = CurrentCubeSettings.SelectedCubeDescription;
                Options.SelectedCubeController.Restore(CurrentCubeSettings.SelectedCubeController.GetSaveState());

                if (Display.Cube_LUT.NativeIndexes.Length < 9)
                {
                    maxDE = 0;
                }
            }

            CubeAutoCal command;

            // Virtual LUT displays get a command that also takes PersistVirtualLUT; other displays
            // get the hardware LUT command with the same remaining arguments.
            if (IO_Context.DisplayResponse.SupportsVirutalLut)
            {
                command = new VirtualLUT_CubeAutoCal(IO_Context.DisplayResponse, IO_Context.Data.CubeData, IO_Context.Options, AdjustWhiteLuminance, deTarget, formula, maxDE, PersistVirtualLUT );
            }
            else
            {
                command = new HardwareLUT_CubeAutoCal(IO_Context.DisplayResponse, IO_Context.Data.CubeData, IO_Context.Options, AdjustWhiteLuminance, deTarget, formula, maxDE);
            }

            // Whenever the command invokes the updater, it repeats the same selection copy into
            // this object's Options.
            command.OptionsUpdater = delegate(IOptions options)
            {
                if (CurrentCubeSettings != null && IsValidHardware)
                {
                    Options.SelectedCubeDescription = CurrentCubeSettings.SelectedCubeDescription;
                    Options.SelectedCubeController.Restore(CurrentCubeSettings.SelectedCubeController.GetSaveState());
                }
            };

            ContextIOCommand contextCommand = new ContextIOCommand(command, IO_Context);

            return contextCommand;
        }

        #endregion

        #region Utility Methods

        /// <summary>
        /// Keeps the first entry, the entries at even positions strictly inside, and the last
        /// entry. Example: 0,32,64,96,128,160,192,224,255 becomes 0,64,128,192,255. A two-entry
        /// ramp returns an empty array, so the BitArray overload then yields no set bits.
        /// </summary>
        private static UInt16[] HalveRamp(UInt16[] originalRamp)
        {

            if (originalRamp.Length == 2)
            {
                return new UInt16[]{};
            }

            List<UInt16> halfedRamp = new List<ushort>();

            halfedRamp.Add(originalRamp[0]);

            for (int i = 1; i < originalRamp.Length - 1; i++)
            {
                if ((i % 2) == 0)
                {
                    halfedRamp.Add(originalRamp[i]);
                }
            }

            halfedRamp.Add(originalRamp[originalRamp.Length - 1]);

            return halfedRamp.ToArray();
        }

        /// <summary>
        /// Halves the indexes that GetActiveBitIndexesAsShorts returns, then sets only those
        /// indexes in a new all-false BitArray of the same length.
        /// </summary>
        private static BitArray HalveRamp(BitArray originalRamp)
        {
            UInt16[] halfedIndexes = HalveRamp(originalRamp.GetActiveBitIndexesAsShorts());

            BitArray halfedBits = new BitArray(originalRamp.Length, false);
            foreach (UInt16 index in halfedIndexes)
            {
                halfedBits[index] = true;
            }

            return halfedBits;
        }

        #endregion
    }
}
