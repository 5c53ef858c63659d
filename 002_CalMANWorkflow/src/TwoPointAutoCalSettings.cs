/*
 * Holds the choices for a two-point grayscale auto-calibration and turns them into a runnable
 * command. The constructor checks the display for red or green gain controls and picks a default
 * level set from the options. GetCommand then checks licensing and measurements, applies the
 * chosen levels to the context options, and wraps a GrayscaleCutsGains command for that context.
 */
using Cal.CalIO;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace CalMAN_Workflow
{
    public class TwoPointAutoCalSettings : INotifyPropertyChanged, IAutoCalSetting
    {
        public TwoPointAutoCalSettings(DisplayHardwareResponse display, IOptions options)
        {
            Display = display;
            Options = options;
            var redGain = display.AvailableControls.FirstOrDefault(control => control.Key == CalDisplay.RedGainKey);
            var greenGain = display.AvailableControls.FirstOrDefault(control => control.Key == CalDisplay.GreenGainKey);
            // Either gain control is enough, e.g. a display with green gain but no red gain still
            // counts as valid.
            IsValidHardware = redGain != null || greenGain != null;
            if (AvailableTwoPoints.Count > 0)
            {
                // The last level set offered becomes the default; when none is offered, the
                // settings are marked invalid whatever gain controls the display has.
                SelectedTwoPoint = AvailableTwoPoints.Last();
            }
            else
            {
                SelectedTwoPoint = null;
                IsValidHardware = false;
            }

        }

        /// <summary>
        /// Starts as true, so the settings count as cancelled until something sets this to false.
        /// </summary>
        private bool _IsCancled = true;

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

        public IOptions Options { get; private set; }
        public DisplayHardwareResponse Display { get; private set; }

        /// <summary>
        /// Read from Options on every access rather than stored here.
        /// </summary>
        public ReadOnlyCollection<CalLevels> AvailableTwoPoints { get { return Options.AvailableGrayscaleTwoPoint; } }

        private CalLevels _SelectedTwoPoint;

        public CalLevels SelectedTwoPoint
        {
            get
            {
                return _SelectedTwoPoint;
            }

            set
            {
                if (value != _SelectedTwoPoint)
                {
                    _SelectedTwoPoint = value;
                    OnPropertyChanged("SelectedTwoPoint");
                }
            }
        }

        protected void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null) handler.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public bool IsValidHardware { get; private set; }
        public void CommitAutoCalSettings()
        {

        }
        /// <summary>
        /// Static, so every instance shares one target; a change made through one instance raises
        /// DeltaETarget only on that instance.
        /// </summary>
        private static double _DeltaETarget = 1;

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

        public ICalCommand GetCommand(AppContext theAppContext, CalContext IO_Context)
        {
            // Both failure paths show the user a message and return null, so callers have to check
            // for null.
            if (!theAppContext.LicensedFeatures.CurrentPermissions.Features.AutomatedControl)
            {
                UI_IUserInteraction.ShowUserMessage(Localizer.LOC("LICENSE_UNLICENSED_AUTOCAL"), "", MessageBoxIcon.Information);
                return null;
            }
            else
            {
                // The selection is written into the context options before the measurement check,
                // so it stays applied even when null is returned below.
                IO_Context.Options.SelectedGrayscaleLevels = SelectedTwoPoint;
                // The first and last grayscale measurements serve as the two points, so at least
                // two are needed.
                if (IO_Context.Data.GrayScaleData.Measurements.Count < 2)
                {
                    UI_IUserInteraction.ShowUserMessage(Localizer.LOC("ERROR_INTERACTIVE_MISMATCH"), "", MessageBoxIcon.Information);
                    return null;
                }
                var first = IO_Context.Data.GrayScaleData.Measurements.First();
                var last = IO_Context.Data.GrayScaleData.Measurements.Last();
                var command = new GrayscaleCutsGains(first, last, IO_Context.DisplayResponse, IO_Context.Options, DeltaETarget, IO_Context.Options.UI_Options.DeltaEFormula);
                // Gives the command a callback that sets SelectedGrayscaleLevels to this selection
                // on whatever options it is passed.
                command.OptionsUpdater = options => options.SelectedGrayscaleLevels = SelectedTwoPoint;
                var ctxioCommand = new ContextIOCommand(command, IO_Context);
                return ctxioCommand;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
