/*
 * Holds the settings for an automatic luminance calibration: a target Y, a dE target and the
 * display control key used for luminance. The constructor marks the hardware valid only when the
 * display offers a control with that key. GetCommand checks the AutomatedControl license and
 * selects the grayscale level set that contains only the white level. It then wraps a LuminanceCal
 * built from the context in a ContextIOCommand.
 */
#region Using Directives
using System;
using System.Linq;
using Cal.CalIO;
using System.Windows.Forms;
using System.Collections;
#endregion

namespace CalMAN_Workflow
{
    public class LuminanceAutoCalSettings : System.ComponentModel.INotifyPropertyChanged, IAutoCalSetting
    {
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public IOptions Options { get; private set; }
        public DisplayHardwareResponse Display { get; private set; }


        public LuminanceAutoCalSettings(DisplayHardwareResponse display, IOptions options)
        {
            this.Display              = display;
            this.Options              = options;
            var Luma                  = display.AvailableControls.FirstOrDefault(control => control.Key == display.LuminanceKey);
            this.IsValidHardware      = (Luma == null) ? false : true;
            this.LuminanceKey         = display.LuminanceKey;
        }

        private bool _IsCancled = true;
        public bool IsCancled
        {
            get { return _IsCancled; }
            set
            {
                if (value != _IsCancled)
                {
                    _IsCancled = value;
                    this.OnPropertyChanged("IsCancled");
                }
            }
        }

        /// <summary>
        /// Static with a starting value of 120, so every instance shares one target and a change
        /// made through one is seen by the others. _DeltaETarget below works the same way.
        /// </summary>
        private static double _TargetY = 120;
        public double TargetY
        {
            get { return _TargetY; }
            set
            {
                if (value != _TargetY)
                {
                    _TargetY = value;
                    this.OnPropertyChanged("TargetY");
                }
            }
        }


        private string _LuminanceKey;
        public string LuminanceKey
        {
            get { return _LuminanceKey; }
            set
            {
                if (value != _LuminanceKey)
                {
                    _LuminanceKey = value;
                    this.OnPropertyChanged("LuminanceKey");
                }
            }
        }

        protected void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }



        public bool IsValidHardware { get; private set; }


        #region IIO_AppSettings Members

        public void CommitAutoCalSettings()
        {
        }

        private static double _DeltaETarget = 0.5;

        public double DeltaETarget
        {
            get { return _DeltaETarget; }
            set
            {
                if (value != _DeltaETarget)
                {
                    _DeltaETarget = value;
                    this.OnPropertyChanged("DeltaETarget");
                }
            }
        }

        #endregion

        public ICalCommand GetCommand( AppContext theAppContext, CalContext IO_Context )
        {
            // Without the AutomatedControl license, a message is shown and null is returned
            // instead of a command.
            if (!theAppContext.LicensedFeatures.CurrentPermissions.Features.AutomatedControl)
            {
                UI_IUserInteraction.ShowUserMessage(Localizer.LOC("LICENSE_UNLICENSED_AUTOCAL"), "", MessageBoxIcon.Asterisk);
                return null;
            }

            // This is a 256-bit mask with only the WhiteLevel bit set. A WhiteLevel of 256 or more
            // makes the BitArray indexer throw ArgumentOutOfRangeException.
            BitArray   whiteOnlyArray  = new BitArray( 256, false );
            whiteOnlyArray[IO_Context.Options.WhiteLevel] = true;

            // FirstOrDefault gives null when Utility.CompareBitArrays matches no available level
            // set against the white-only mask, and that null is then selected.
            CalLevels whiteOnly      = IO_Context.Options.AvailableGrayscaleLevels.FirstOrDefault( levels => Utility.CompareBitArrays(levels.PatternMask, whiteOnlyArray ));

            // The selection is applied to the context options before LuminanceCal is constructed.
            IO_Context.Options.SelectedGrayscaleLevels   = whiteOnly;

            // TargetY and DeltaETarget are doubles passed by value, so edits made after this call
            // do not reach this command.
            DisplayCommand                luma   = new LuminanceCal( IO_Context.DisplayResponse, IO_Context.Data.GrayScaleData, this.TargetY, IO_Context.Options, this.DeltaETarget, IO_Context.Options.UI_Options.DeltaEFormula );

            // This updater writes the white-only selection into the options argument it receives,
            // rather than into this.Options.
            luma.OptionsUpdater  = delegate( IOptions options )
            {
                options.SelectedGrayscaleLevels = whiteOnly;
                return;
            };

            ContextIOCommand lumaCalCommand = new ContextIOCommand( luma, IO_Context );
            return lumaCalCommand;
        }
    }
}
