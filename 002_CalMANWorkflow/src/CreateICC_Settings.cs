/*
 * Collects the ICC profile options (version, type and, for single-ramp profiles, a grayscale ramp)
 * and turns them into a CreateICC_Command. The constructor copies version and type from the UI
 * options. When the display supports ICC, it also picks the grayscale ramps that span black to
 * white and chooses a default ramp. The chosen values reach Options only through the
 * OptionsUpdater delegate attached in GetCommand. Property setters raise PropertyChanged for UI
 * binding.
 */
#region Using Directives
using System;
using System.Linq;
using Cal.CalIO;
#endregion

namespace CalMAN_Workflow
{
    public class CreateICC_Settings : System.ComponentModel.INotifyPropertyChanged, IAutoCalSetting
    {
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public Cal.CalIO.IOptions Options { get; private set; }
        public Cal.CalIO.DisplayHardwareResponse Display { get; private set; }


        public CreateICC_Settings(Cal.CalIO.DisplayHardwareResponse display, Cal.CalIO.IOptions currentOptions)
        {
            Display = display;
            Options = currentOptions;
            ICC_Ver = Options.UI_Options.ICC_Version;
            ICC_Type = Options.UI_Options.ICC_Type;
            // Without ICC support, BlackAndWhiteRamps and CurrentLevel stay null. With it, the
            // ramp search runs and throws ArgumentException if no ramp qualifies, so construction
            // fails.
            if (Display.HasICC)
            {
                this.IsValidHardware = true;
                this.DoUpdateGrayscaleLevels();
            }
            else
            {
                IsValidHardware = false;
            }
        }
        public bool IsValidHardware { get; private set; }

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

        private void DoUpdateGrayscaleLevels()
        {
            // These are the code values for 0% and 100% in the current bit depth and range. A ramp
            // qualifies only if its mask has both bits set and more than 3 bits active in total.
            int blackLevel = Utility.GetBitFromPercent(0, Options.Is8Bit, Options.IsVideoLevels);
            int whiteLevel = Utility.GetBitFromPercent(100, Options.Is8Bit, Options.IsVideoLevels);
            BlackAndWhiteRamps = Options.AvailableGrayscaleLevels.Where(level =>  level.PatternMask[blackLevel] &&
                                                   level.PatternMask[whiteLevel] && level.PatternMask.CountActiveBits() > 3).ToArray();
            if (BlackAndWhiteRamps.Length == 0)
            {
                throw new ArgumentException("No grayscale ramps available");
            }
            // Prefer a ramp with more than 20 points
            CurrentLevel = BlackAndWhiteRamps.FirstOrDefault(level => level.PatternMask.CountActiveBits() > 20);
            // Example: qualifying ramps with 11, 21 and 33 active bits give the 21-bit ramp, the
            // first one above 20. Ramps with 11 and 5 bits give the 11-bit one, the first in list
            // order.
            if (CurrentLevel == null) CurrentLevel =  BlackAndWhiteRamps.First();
            Cal.CalIO.BaseOptions.GetBitSpacedRamp(Options.IsVideoLevels, true);
        }

        private Cal.CalIO.CalLevels _CurrentLevel;
        public Cal.CalIO.CalLevels CurrentLevel
        {
            get { return _CurrentLevel; }
            set
            {
                if (value != _CurrentLevel)
                {
                    _CurrentLevel = value;
                    this.OnPropertyChanged("CurrentLevel");
                }
            }
        }

        private Cal.CalIO.CalLevels[] _BlackAndWhiteRamps;
        public Cal.CalIO.CalLevels[] BlackAndWhiteRamps
        {
            get { return _BlackAndWhiteRamps; }
            private set
            {
                if (_BlackAndWhiteRamps != value)
                {
                    _BlackAndWhiteRamps = value;
                    this.OnPropertyChanged("BlackAndWhiteRamps");
                }
            }
        }

        /// <summary>
        /// Every ICC_Versions value is offered, in enum order; the constructor replaces the V2
        /// default of _ICC_Ver.
        /// </summary>
        private Cal.CalIO.ICC_Versions[] _ICC_VerAvailable = (Cal.CalIO.ICC_Versions[])Enum.GetValues(typeof(Cal.CalIO.ICC_Versions));
        private Cal.CalIO.ICC_Versions _ICC_Ver = Cal.CalIO.ICC_Versions.V2;

        public Cal.CalIO.ICC_Versions[] ICC_VerAvailable 
        {
            get { return _ICC_VerAvailable; }
        }

        public Cal.CalIO.ICC_Versions ICC_Ver
        {
            get 
            { 
                return _ICC_Ver; 
            }
            set
            {
                if (_ICC_Ver != value)
                {
                    _ICC_Ver = value;
                    this.OnPropertyChanged("ICC_Ver");
                }
            }
        }

        /// <summary>
        /// Every ICC_Types value is offered for selection, in enum order.
        /// </summary>
        private ICC_Types[] _ICC_TypesAvailable = (ICC_Types[])Enum.GetValues(typeof(ICC_Types));
        private Cal.CalIO.ICC_Types _ICC_Type;

        public Cal.CalIO.ICC_Types[] ICC_TypesAvailable 
        {
            get { return _ICC_TypesAvailable; }
        }

        public Cal.CalIO.ICC_Types ICC_Type
        {
            get { return _ICC_Type; }
            set
            {
                if (value != _ICC_Type)
                {
                    _ICC_Type = value;
                    this.OnPropertyChanged("ICC_Type");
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

        #region IIO_AppSettings Members

        public void CommitAutoCalSettings()
        {
        }

        #endregion

        #region IAutoCalSetting Members

        /// <summary>
        /// Returns null when the context's AvailableGamutLevels has no 100% level; no license check
        /// is made here. The version number passed to the command is read from the context's UI
        /// options at the moment GetCommand runs.
        /// </summary>
        public ICalCommand GetCommand( AppContext theAppContext, Cal.CalIO.CalContext IO_Context )
        {
            var ICC_Wizard = IO_Context.Options.UI_Options.ICC_Version;

            if (IO_Context.Options.AvailableGamutLevels.Contains(100))
            {
                CreateICC_Command c = new CreateICC_Command((int)ICC_Wizard);

                // The updater writes the selected version and type into this object's Options. For
                // SingleRamp it also selects CurrentLevel as the grayscale levels and sets the
                // gamut level to 100.
                c.OptionsUpdater = delegate(IOptions options)
                {
                    this.Options.UI_Options.ICC_Version = this.ICC_Ver;
                    this.Options.UI_Options.ICC_Type = this.ICC_Type;
                    if (this.Options.UI_Options.ICC_Type == Cal.CalIO.ICC_Types.SingleRamp)
                    {
                        this.Options.SelectedGrayscaleLevels = this.CurrentLevel;
                        this.Options.GamutLevel = 100;
                    }
                    return;
                };

                ContextIOCommand createICC_Command = new ContextIOCommand(c, IO_Context);
                return createICC_Command;
            }
            else
            {
                return null;
            }
        }

        #endregion
    }

}
