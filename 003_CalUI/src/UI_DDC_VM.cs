/*
 * View model for the DDC window. It wraps the app context in a DisplayControlWrapper and exposes a
 * DDC_FilteredList built on that wrapper, a show-title check box and the selected panel mode. The
 * mode setter accepts only the values in DDC_Modes.
 */
using System;
using System.Linq;
using CalMAN_Workflow;
using AppContext = CalMAN_Workflow.AppContext;
using System.ComponentModel;

namespace CalUI
{
    public class UI_DDC_VM : INotifyPropertyChanged, I_DDC_Provider
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public DisplayControlWrapper DDC_VM { get; private set; }
        public DDC_FilteredList ControlsList { get; private set; }
        public CheckBoxProperty ShowTitle { get; private set; }


        /// <summary>
        /// The display-control panels the DDC window shows: the 1D (RGB) LUT, the CMS, the display
        /// controls and the cube LUT.
        /// </summary>
        public ChartSubType[] DDC_Modes { get { return _DDC_Modes; } }
        private ChartSubType[] _DDC_Modes = { ChartSubType.RGB_ADJUST, ChartSubType.CMS, ChartSubType.DISPLAYCONTROLS, ChartSubType.CUBE_LUT };

        /// <summary>
        /// Starts on RGB_ADJUST. Assigning this field directly raises no change event; only the
        /// DDC_Mode setter checks the value and notifies.
        /// </summary>
        public ChartSubType _DDC_Mode = ChartSubType.RGB_ADJUST;
        public ChartSubType DDC_Mode
        {
            get
            {
                return _DDC_Mode;
            }
            // A value outside DDC_Modes leaves the field unchanged but still raises the change, so
            // a bound control reads the old mode back and reverts. For example, asking for a chart
            // type not among the four keeps RGB_ADJUST.
            set
            {
                if (_DDC_Mode != value)
                {
                    if (DDC_Modes.Contains(value))
                    {
                        _DDC_Mode = value;
                    }
                    OnPropertyChanged("DDC_Mode");
                }
            }
        }

        public UI_DDC_VM(AppContext context)
        {
            DDC_VM = new DisplayControlWrapper(context);
            // The filtered list is created from the wrapper made just above, so the wrapper must
            // be created first.
            ControlsList = new DDC_FilteredList(DDC_VM);
            // The title check box starts ticked and enabled.
            ShowTitle = new CheckBoxProperty(CheckBoxTypes.SHOWTITLE)
            {
                IsRequested = true,
                IsBoxEnabled = true
            };
        }

        #region Private Methods
        /// <summary>
        /// Raises the event on the calling thread.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion Private Methods

    }
}
