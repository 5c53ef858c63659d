/*
 * Holds the user's choices for an automatic CMS saturation calibration and turns them into a
 * runnable command. The constructor reads the saturation levels and the gamut stimulus level from
 * the shared IOptions. Changing either one recomputes AvailableCalibrationPoints and, if needed,
 * moves GamutCalibrationPoint into that list. GetCommand checks the AutomatedControl license,
 * writes both values back into Options and wraps a FullGamutSaturationAutoCal in a
 * ContextIOCommand. Every change raises PropertyChanged so a bound UI stays in step.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.Linq;
using Cal.CalIO;
using System.Windows.Forms;
#endregion

namespace CalMAN_Workflow
{
    public class CMS_SaturationAutoCalSettings : System.ComponentModel.INotifyPropertyChanged, IAutoCalSetting
    {
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public Cal.CalIO.IOptions Options { get; private set; }
        public Cal.CalIO.DisplayHardwareResponse Display { get; private set; }
        public bool IsValidHardware { get; private set; }


        public CMS_SaturationAutoCalSettings(Cal.CalIO.DisplayHardwareResponse display, Cal.CalIO.IOptions currentOptions)
        {
            this.Display = display;
            this.Options = currentOptions;
            // Assigning GamutSaturations first runs SetCalibrationPoints while GamutStimLevel is
            // still 0, so the guard skips it. The next line sets the stim level, and that is what
            // fills the calibration points once both values are present. If SaturationLevels is
            // null, the setter sees no change and nothing runs.
            this.GamutSaturations = this.Options.SaturationLevels;
            this.GamutStimLevel = Options.GamutLevel;
            
            // Any CMS type other than None counts as usable hardware.
            if (this.Display.CMS.CMS_Type == CMS_ControlTypes.None)
            {
                this.IsValidHardware = false;
            }
            else
            {
                this.IsValidHardware = true;
            }

        }

        private Cal.CalIO.SourceSaturationDescription _GamutSaturations;
        public Cal.CalIO.SourceSaturationDescription GamutSaturations
        {
            get { return _GamutSaturations; }
            set
            {
                if (value != _GamutSaturations)
                {
                    _GamutSaturations = value;
                    this.SetCalibrationPoints();
                    this.OnPropertyChanged("GamutSaturations");
                }
            }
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

        private List<double> _AvailableCalibrationPoints;

        public List<double> AvailableCalibrationPoints 
        {
            get { return _AvailableCalibrationPoints; }
            private set
            {
                if (value != _AvailableCalibrationPoints)
                {
                    _AvailableCalibrationPoints = value;
                    this.OnPropertyChanged("AvailableCalibrationPoints");
                }
            } 
        }

        private double _GamutCalibrationPoint;
        public double GamutCalibrationPoint
        {
            get { return _GamutCalibrationPoint; }
            set
            {
                if (value != _GamutCalibrationPoint)
                {
                    _GamutCalibrationPoint = value;
                    this.OnPropertyChanged("GamutCalibrationPoint");
                }
            }
        }



        private double _GamutStimLevel;
        public double GamutStimLevel 
        {
            get { return _GamutStimLevel; }
            set
            {
                if (value != _GamutStimLevel)
                {
                    _GamutStimLevel = value;
                    this.SetCalibrationPoints();
                    this.OnPropertyChanged("GamutStimLevel");
                }
            }
        }

        private void SetCalibrationPoints()
        {
            // Points are computed only once a nonzero stim level and a saturation description are
            // both set. Otherwise AvailableCalibrationPoints keeps its previous value, which is
            // null before the first successful run.
            if (this.GamutStimLevel != 0 && this.GamutSaturations != null)
            {
                // The stim level percent is converted to a code value for the current bit depth
                // and range. Together with the black level, it bounds the percentages the
                // saturation source offers.
                var maxBit = (ushort)Cal.CalIO.Utility.GetBitFromPercent(GamutStimLevel, Options.Is8Bit, Options.IsVideoLevels);
                var source = SaturationSourceFactory.GetSaturationSource(this.GamutSaturations);
                this.AvailableCalibrationPoints = source.GetAvailablePercentages((ushort)this.Options.BlackLevel, maxBit, this.Options.Is8Bit);

                // Contains uses exact double equality. Example: with points [25, 50, 75, 100] and
                // the default point 0, the point becomes 100. An empty list makes Last throw
                // InvalidOperationException.
                if (!AvailableCalibrationPoints.Contains(GamutCalibrationPoint))
                {
                    GamutCalibrationPoint = AvailableCalibrationPoints.Last();
                }
            }
        }

        /// <summary>
        /// Pushes the two edited values back into Options; GetCommand and the command's
        /// OptionsUpdater perform the same two writes.
        /// </summary>
        public void CommitAutoCalSettings()
        {
            this.Options.SaturationLevels = this.GamutSaturations;
            this.Options.GamutLevel = this.GamutStimLevel;
        }

        /// <summary>
        /// Static, so one target is shared by every instance of this class, and a change made
        /// through one instance is seen by all.
        /// </summary>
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

        protected void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        #region IAutoCalSetting Members

        /// <summary>
        /// Without the AutomatedControl license, a message is shown and null is returned instead of
        /// a command. Otherwise Options is updated before the command is built, and the command
        /// receives the calibration point and dE target current at this moment.
        /// </summary>
        public ICalCommand GetCommand( AppContext theAppContext, CalContext IO_Context )
        {
            if (!theAppContext.LicensedFeatures.CurrentPermissions.Features.AutomatedControl)
            {
                UI_IUserInteraction.ShowUserMessage(Localizer.LOC("LICENSE_UNLICENSED_AUTOCAL"), "", MessageBoxIcon.Asterisk);
                return null;
            }
            this.Options.SaturationLevels = this.GamutSaturations;
            this.Options.GamutLevel = this.GamutStimLevel;
            DisplayCommand fullSaturationCommand = new FullGamutSaturationAutoCal(IO_Context.Data.GamutSaturationData, IO_Context.DisplayResponse, IO_Context.Options, DeltaETarget, IO_Context.Options.UI_Options.DeltaEFormula, this.GamutCalibrationPoint);

            // The updater ignores its options argument and writes the current GamutSaturations and
            // GamutStimLevel into the Options this object was constructed with.
            fullSaturationCommand.OptionsUpdater = delegate (IOptions options)
            {
                this.Options.SaturationLevels = this.GamutSaturations;
                this.Options.GamutLevel = this.GamutStimLevel;
                return;
            };

            ContextIOCommand fullSaturationAutoCalCommand = new ContextIOCommand(fullSaturationCommand, IO_Context);
            return fullSaturationAutoCalCommand;
        }

        #endregion
    }
}
