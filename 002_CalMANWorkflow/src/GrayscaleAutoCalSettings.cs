/*
 * Holds the grayscale auto-calibration choice for a display and builds its command. The
 * constructor marks the hardware valid only when the display's data point mask has active bits.
 * GetCommand checks the license, picks the best grayscale levels from Options through
 * AvailableLevelsCalculator and stores them in Options. It then passes an updater that reapplies
 * those levels to DoAdvancedGrayscale, which picks an aligned or unaligned grayscale command by
 * the active LUT. The delta E target lives in a static field shared by every instance.
 */
using System;
using System.Collections;
using Cal.CalIO;

namespace CalMAN_Workflow
{
    public class GrayscaleAutoCalSettings : System.ComponentModel.INotifyPropertyChanged, IAutoCalSetting
    {
        #region Backing Members
        /// <summary>
        /// Starts true, so grayscale stays off until IsCancled is set to false.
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


       public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Constructor

        /// <summary>
        /// Display and Options are stored before the check, so both are set even when
        /// IsValidHardware ends up false.
        /// </summary>
        public GrayscaleAutoCalSettings(DisplayHardwareResponse display, IOptions currentOptions)
        {
            Display = display;

            Options = currentOptions;

            if (Display.DataPoints.DataPointBitArray.CountActiveBits() == 0)
            {
                IsValidHardware = false;
                return;
            }
            else
            {
                IsValidHardware = true;
            }
        }

        #endregion

        #region Convenience Settings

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

        #endregion

        #region Methods

        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #region IAutoCalSetting Implimentation

        /// <summary>
        /// Shows a message and returns null when automated control is not licensed. Throws
        /// ArgumentOutOfRangeException when no grayscale levels match the display's 8-bit data
        /// points, and that exception reaches the caller.
        /// </summary>
        public ICalCommand GetCommand(AppContext theAppContext, CalContext IO_Context)
        {
            if (!theAppContext.LicensedFeatures.CurrentPermissions.Features.AutomatedControl)
            {

                UI_IUserInteraction.ShowUserMessage(Localizer.LOC("LICENSE_UNLICENSED_AUTOCAL"), "", System.Windows.Forms.MessageBoxIcon.Information);
                return null;
            }

            /*
             *  this is the expensivish part
             */
            CalLevels bestGS_Levels = AvailableLevelsCalculator.CalculateBestLevels(Display.DataPoints.DataPoint_8Bit_BitArray, Options.AvailableGrayscaleLevels, Options);

            if (bestGS_Levels != null)
            {
                Options.SelectedGrayscaleLevels = bestGS_Levels;
            }
            else
            {
                throw new ArgumentOutOfRangeException("Display.DataPoints.DataPoint_8Bit_BitArray", "No matching levels");
            }

            // The updater writes the chosen levels into whichever options object the command
            // passes it. bestGS_Levels is non-null here, because a null result already threw
            // above.
            DisplayCommandOptionsUpdater optionsUpdater = delegate(IOptions options)
                {
                    if (bestGS_Levels != null)
                    {
                        options.SelectedGrayscaleLevels = bestGS_Levels;
                    }
                    else
                    {
                        throw new ArgumentOutOfRangeException("Display.DataPoints.DataPoint_8Bit_BitArray", "No matching levels");
                    }
                };


            

                // Both branches make the same call, so whether the source is automated does not
                // change the command.
                if (IO_Context.SourceResponse.IsAutomated)
                {
                    return DoAdvancedGrayscale(theAppContext, IO_Context, optionsUpdater);
                }
                else
                {
                    return DoAdvancedGrayscale(theAppContext, IO_Context, optionsUpdater);

                }
        }
        #endregion
        #region Backing Settings
        /// <summary>
        /// Reads and writes the static _DeltaETarget, so a value set on one instance applies to
        /// every instance. Only the instance whose setter ran raises PropertyChanged.
        /// </summary>
        public double DeltaETarget
        {
            get
            {
                return _DeltaETarget;
            }
            set
            {
                if (value != _DeltaETarget)
                {
                    _DeltaETarget = value;
                    OnPropertyChanged("DeltaETarget");
                }
            }
        }

        private static double _DeltaETarget = 0.5;

        #endregion
        #region GrayscaleCommands

        /// <summary>
        /// Uses the static delta E target rather than a per-instance value. An aligned active
        /// grayscale LUT gets the standard command, otherwise the unaligned one, whose first two
        /// arguments come in the opposite order.
        /// </summary>
        private static ICalCommand DoAdvancedGrayscale(AppContext theAppContext, CalContext IO_Context, DisplayCommandOptionsUpdater optionUpdater)
        {
            DisplayCommand command;

            if (IO_Context.DisplayResponse.ActiveGrayscaleLUT.IsGrayscaleAligned)
            {
                 command = new GrayscaleFull_Standard_Cal(IO_Context.DisplayResponse, IO_Context.Data.GrayScaleData, IO_Context.Options, _DeltaETarget, IO_Context.Options.UI_Options.DeltaEFormula);
            }
            else
            {
                 command = new GrayscaleFull_UnAligned_Cal(IO_Context.Data.GrayScaleData, IO_Context.DisplayResponse, IO_Context.Options, _DeltaETarget, IO_Context.Options.UI_Options.DeltaEFormula);
            }

            command.OptionsUpdater = optionUpdater;
            
            ContextIOCommand contextcommand = new ContextIOCommand(command, IO_Context);

            return contextcommand;
        }
        #endregion
        #region Utility Methods


        /// <summary>
        /// Returns false for an empty LUT, and otherwise true only when every LUT point's bit level
        /// is set in currentGS_Points. When the first LUT point sits at _0PercBit, that bit is
        /// first set in the caller's array, so a missing 0% point never fails the check. Example:
        /// with _0PercBit 16 and LUT levels 16, 128 and 235, where only 128 and 235 are set, 16
        /// gets set and the result is true.
        /// </summary>
        private static bool IsContextValidForAutocal(AppContext theAppContext, int _0PercBit, GrayscaleLUTPoint[] currentLut, BitArray currentGS_Points)
        {
            if (currentLut.Length == 0)
            {
                return false;
            }

            if (currentLut[0].BitLevel == _0PercBit)
            {
                currentGS_Points[_0PercBit] = true;
            }

            for (int i = 0; i < currentLut.Length; i++)
            {
                if (!currentGS_Points[currentLut[i].BitLevel])
                {
                    return false;
                }
            }
            return true;
        }
        #endregion
    }
}
