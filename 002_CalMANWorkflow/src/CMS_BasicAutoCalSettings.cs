/*
 * Holds the settings for a basic automated CMS calibration run. It takes a snapshot of the gamut
 * stimulus level from the supplied options and lets a bound view edit that level and the delta E
 * target, with change notification. It then turns these values into a runnable command. Edits stay
 * local until CommitAutoCalSettings or GetCommand writes GamutStimLevel back into an options
 * object. GetCommand builds nothing unless the license grants automated control.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Cal.CalIO;


namespace CalMAN_Workflow
{
    public class CMS_BasicAutoCalSettings : INotifyPropertyChanged, IAutoCalSetting
    {
        #region CommonProperties
        public IOptions Options { get; private set; }
        public DisplayHardwareResponse Display { get; private set; }
        public bool IsValidHardware { get; private set; }
        #endregion

        #region ImplementsInotify
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region other stuff
        private bool _IsCancled = true;
        public CMS_BasicAutoCalSettings(DisplayHardwareResponse display, IOptions currentOptions)
        {
            this.Display = display;
            this.Options = currentOptions;
            GamutStimLevel = this.Options.GamutLevel;
            // IsValidHardware is fixed at construction: it is true for any CMS control type other
            // than None. Display is only set here, so the value is not recomputed later.
            if(this.Display.CMS.CMS_Type != CMS_ControlTypes.None)
            {
                IsValidHardware = true;
            }
            else
            {
                IsValidHardware = false;
            }
        }

        public bool IsCancled
        {
            get
            {
                return _IsCancled; 
            }
            set
            {
                if(value != _IsCancled)
                {
                    _IsCancled = value;
                    OnPropertyChanged("IsCancled");
                }
            }
        }
        #endregion


        #region GamutStimLevel
        private double _GamutStimLevel;
        public double GamutStimLevel
        {
            get
            {
                return _GamutStimLevel;
            }
            set
            {
                if (value != _GamutStimLevel)
                {
                    _GamutStimLevel = value;
                    OnPropertyChanged("GamutStimLevel");
                }
            }
        }
        #endregion

        public void CommitAutoCalSettings()
        {
            Options.GamutLevel = GamutStimLevel;
        }

        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #region DeltaEtarget
        /// <summary>
        /// Static, so the target is shared by every instance and starts at 0.50. A change made
        /// through one instance is seen by all of them, but only that instance raises DeltaETarget.
        /// </summary>
        private static double _DeltaETarget = .50;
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
        #endregion


        public ICalCommand GetCommand(AppContext theAppContext, CalContext IO_Context)
        {
            // Without the AutomatedControl feature the user sees a message and the caller gets
            // null, so callers must handle a null command.
            if (!theAppContext.LicensedFeatures.CurrentPermissions.Features.AutomatedControl)
            {
                UI_IUserInteraction.ShowUserMessage(Localizer.LOC("LICENSE_UNLICENSED_AUTOCAL"), "", MessageBoxIcon.Asterisk);
                return null;
            }
            IO_Context.Options.GamutLevel = GamutStimLevel;

            FullGamutAutoCal cmd1 = new FullGamutAutoCal(IO_Context.Data.GamutData, IO_Context.DisplayResponse, IO_Context.Options, DeltaETarget, ((IOptionsForIO)IO_Context.Options).UI_Options.DeltaEFormula);
            // The updater reads GamutStimLevel when the command invokes it, not when the command
            // is built. An edit made after GetCommand returns is therefore the value that gets
            // written.
            cmd1.OptionsUpdater = (options) =>
            {
                options.GamutLevel = GamutStimLevel;
            };

            ContextIOCommand retval = new ContextIOCommand(cmd1, IO_Context);

            return retval;
        }

    }
}
