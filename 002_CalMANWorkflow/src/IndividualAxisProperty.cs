/*
 * Settings for one chart axis with change notification: an enable flag, visibility of the axis,
 * ticks and gridlines, a nullable range and a tick step. Min, Max and MinMaxPair are kept in step,
 * and the setters refuse a range where Min is not below Max.
 */
using System.ComponentModel;
using System.Linq;

namespace CalMAN_Workflow
{
    public class IndividualAxisProperty : INotifyPropertyChanged
    {
        private bool _Enabled;
        private double? _Min;
        private double? _Max;
        private double? _Tick;
        /// <summary>
        /// Tick marks and the axis start visible; gridlines and Enabled start false.
        /// </summary>
        private bool _ShowTick = true;
        private bool _ShowAxis = true;
        public bool _ShowGridlines;
        private RangeAxisMinMaxPair _MinMaxPair;

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Data Members

        /// <summary>
        /// Gets or sets whether the property is to be monitored
        /// </summary>
        public bool Enabled
        {
            get { return _Enabled; }
            set
            {
                if (_Enabled != value)
                {
                    _Enabled = value;
                    OnPropertyChanged("Enabled");
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the axis is shown
        /// </summary>
        public bool ShowAxis
        {
            get { return _ShowAxis; }
            set
            {
                if (value != _ShowAxis)
                {
                    _ShowAxis = value;
                    this.OnPropertyChanged("ShowAxis");
                }
            }
        }

        /// <summary>
        /// A new Min is stored only when Max is unset or the value is below it. A rejected value,
        /// including null while Max is set, leaves the field as it is but still raises Min. An
        /// accepted value rebuilds MinMaxPair, whose setter assigns Min and Max back; those repeat
        /// assignments match the fields and stop at the equality guard.
        /// </summary>
        public double? Min
        {
            get
            {
                return _Min;
            }
            set
            {
                if (_Min != value)
                {
                    if ((value < Max && Max.HasValue) || !(Max.HasValue))
                    {
                        _Min = value;
                        MinMaxPair = new RangeAxisMinMaxPair(_Min, _Max);
                    }
                    OnPropertyChanged("Min");
                }
            }
        }

        /// <summary>
        /// Mirror of Min: a value is accepted only when Min is unset or the value is above it.
        /// Example: with Min 0, setting Max to -5 is rejected and Max keeps its value.
        /// </summary>
        public double? Max
        {
            get
            {
                return _Max;
            }
            set
            {
                if (_Max != value)
                {
                    if ((value > Min && Min.HasValue) || !(Min.HasValue))
                    {
                        _Max = value;
                        MinMaxPair = new RangeAxisMinMaxPair(_Min, _Max);
                    }
                    OnPropertyChanged("Max");
                }
            }
        }

        public RangeAxisMinMaxPair MinMaxPair
        {
            get
            {
                return _MinMaxPair;
            }
            // The order of assignment keeps a valid pair from being rejected. Example: current
            // range 0 to 100, new pair 200 to 300. The new Min is not below Max 100, so Max is set
            // to 300 first, and then Min 200 fits below it. Setting Min first would have rejected
            // 200.
            set
            {
                if (value != _MinMaxPair)
                {
                    _MinMaxPair = value;
                    if (value.Min < Max && value.Min.HasValue && Max.HasValue)
                    {
                        Min = value.Min;
                        Max = value.Max;
                    }
                    else
                    {
                        Max = value.Max;
                        Min = value.Min;
                    }
                    OnPropertyChanged("MinMaxPair");
                }
            }
        }

        public bool ShowTick
        {
            get
            {
                return _ShowTick;
            }
            set
            {
                if (value != _ShowTick)
                {
                    _ShowTick = value;
                    OnPropertyChanged("ShowTick");
                }
            }
        }

        public double? Tick
        {
            get
            {
                return _Tick;
            }
            // Non-positive or null steps are stored as null, so a Tick of 0 or -2 means no fixed
            // step.
            set
            {
                if (value != _Tick)
                {
                    if (value > 0 && value.HasValue)
                    {
                        _Tick = value;
                    }
                    else
                    {
                        _Tick = null;
                    }
                    OnPropertyChanged("Tick");
                }
            }
        }

        public bool ShowGridlines
        {
            get
            {
                return _ShowGridlines;
            }
            set
            {
                if (_ShowGridlines != value)
                {
                    _ShowGridlines = value;
                    OnPropertyChanged("ShowGridlines");
                }
            }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Raises the PropertyChangedEvent
        /// </summary>
        /// <param name="propertyName"></param>
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
