using System.ComponentModel;

namespace Cal.CalIO
{
    /// <summary>
    /// The hue, saturation and luminance adjustment of one colour of a display's CMS. A changed
    /// value stays dirty until the display update sends it.
    /// </summary>
    public class CMS_ControlNode : INotifyPropertyChanged
    {
        /// <summary>
        /// Backing fields; Reset writes them directly so no dirty flag is set.
        /// </summary>
        private double hue;
        private double saturation;
        private double luminance;

        /// <summary>
        /// One flag enables hue, saturation and luminance alike.
        /// </summary>
        public CMS_ControlNode(GamutColor color, CMS_Info info, bool enabled)
        {
            Color = color;
            CMS_Info = info;
            HueEnabled = enabled;
            SaturationEnabled = enabled;
            LuminanceEnabled = enabled;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public GamutColor Color { get; private set; }

        public CMS_Info CMS_Info { get; private set; }

        public bool HueEnabled { get; private set; }

        public bool SaturationEnabled { get; private set; }

        public bool LuminanceEnabled { get; private set; }

        public bool IsHueDirty { get; private set; }

        public bool IsSaturationDirty { get; private set; }

        public bool IsLuminanceDirty { get; private set; }

        public double Hue
        {
            get { return hue; }
            // Dirty on every set, even to the same value; only Reset clears it.
            set { Set(ref hue, value, "Hue", "IsHueDirty"); IsHueDirty = true; }
        }

        public double Saturation
        {
            get { return saturation; }
            set { Set(ref saturation, value, "Saturation", "IsSaturationDirty"); IsSaturationDirty = true; }
        }

        public double Luminance
        {
            get { return luminance; }
            set { Set(ref luminance, value, "Luminance", "IsLuminanceDirty"); IsLuminanceDirty = true; }
        }

        /// <summary>
        /// Back to no adjustment, as sent.
        /// </summary>
        public void Reset()
        {
            // Zero values with clean flags; change events go out for the values but not for the
            // dirty names.
            hue = saturation = luminance = 0;
            IsHueDirty = IsSaturationDirty = IsLuminanceDirty = false;
            OnPropertyChanged("Hue");
            OnPropertyChanged("Saturation");
            OnPropertyChanged("Luminance");
        }

        private void Set(ref double field, double value, string name, string dirtyName)
        {
            // An exact comparison; an equal value raises nothing.
            if (field != value)
            {
                field = value;
                OnPropertyChanged(name);
                OnPropertyChanged(dirtyName);
            }
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
