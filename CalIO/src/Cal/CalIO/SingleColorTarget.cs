using System.ComponentModel;

namespace Cal.CalIO
{
    /// <summary>
    /// One colour of a gamut target: its chromaticity x, y and its luminance Yn relative to white.
    /// </summary>
    public class SingleColorTarget : INotifyPropertyChanged
    {
        private double _x;
        private double _y;
        private double _Yn;
        private WhitePointTargets _WhitePointType;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// A plain property: setting Color raises no PropertyChanged.
        /// </summary>
        public GamutColor Color { get; set; }

        public double x
        {
            get { return _x; }
            set { _x = value; OnPropertyChanged("x"); }
        }

        public double y
        {
            get { return _y; }
            set { _y = value; OnPropertyChanged("y"); }
        }

        public double Yn
        {
            get { return _Yn; }
            set { _Yn = value; OnPropertyChanged("Yn"); }
        }

        public WhitePointTargets WhitePointType
        {
            get { return _WhitePointType; }
            set { _WhitePointType = value; OnPropertyChanged("WhitePointType"); }
        }

        /// <summary>
        /// Each coordinate raises its own notice, x before y.
        /// </summary>
        public void SetAll(double x, double y)
        {
            this.x = x;
            this.y = y;
        }

        /// <summary>
        /// Yn is set and raised after x and y.
        /// </summary>
        public void SetAll(double x, double y, double yn)
        {
            SetAll(x, y);
            Yn = yn;
        }

        /// <summary>
        /// Color and WhitePointType are copied first, so handlers of the coordinate notices see the
        /// new white point type.
        /// </summary>
        public void CopyFrom(SingleColorTarget source)
        {
            Color = source.Color;
            WhitePointType = source.WhitePointType;
            SetAll(source.x, source.y, source.Yn);
        }

        private void OnPropertyChanged(string propertyName)
        {
            // Copied to a local so a handler removed on another thread between the test and the
            // call cannot leave it null.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
