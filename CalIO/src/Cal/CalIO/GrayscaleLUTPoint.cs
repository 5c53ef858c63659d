using System.ComponentModel;

namespace Cal.CalIO
{
    /// <summary>
    /// One grey level of a display's 1D LUT: red, green, blue and luminance offsets, dirty until
    /// sent.
    /// </summary>
    public class GrayscaleLUTPoint : INotifyPropertyChanged
    {
        private double red;
        private double green;
        private double blue;
        private double luma;

        public GrayscaleLUTPoint(int bitLevel, ILUT_PointInfo rgbInfo, ILUT_PointInfo lumaInfo)
        {
            BitLevel = bitLevel;
            RGB_Info = rgbInfo;
            Luma_Info = lumaInfo;
            // A channel is enabled only when its info is given: RGB info enables all three
            // colours, and luma info enables luma.
            RedEnabled = GreenEnabled = BlueEnabled = rgbInfo != null;
            LumaEnabled = lumaInfo != null;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public int BitLevel { get; private set; }

        public ILUT_PointInfo RGB_Info { get; private set; }

        public ILUT_PointInfo Luma_Info { get; private set; }

        public bool RedEnabled { get; private set; }

        public bool GreenEnabled { get; private set; }

        public bool BlueEnabled { get; private set; }

        public bool LumaEnabled { get; private set; }

        /// <summary>
        /// The dirty flags are only ever set to true in this class; nothing here clears them.
        /// </summary>
        public bool IsRedDirty { get; private set; }

        public bool IsGreenDirty { get; private set; }

        public bool IsBlueDirty { get; private set; }

        public bool IsLumaDirty { get; private set; }

        public double Red
        {
            get { return red; }
            // Setting an equal value neither marks the point dirty nor notifies.
            set { if (red != value) { red = value; IsRedDirty = true; Changed("Red", "IsRedDirty"); } }
        }

        public double Green
        {
            get { return green; }
            set { if (green != value) { green = value; IsGreenDirty = true; Changed("Green", "IsGreenDirty"); } }
        }

        public double Blue
        {
            get { return blue; }
            set { if (blue != value) { blue = value; IsBlueDirty = true; Changed("Blue", "IsBlueDirty"); } }
        }

        public double Luma
        {
            get { return luma; }
            set { if (luma != value) { luma = value; IsLumaDirty = true; Changed("Luma", "IsLumaDirty"); } }
        }

        /// <summary>
        /// Two notifications per change, the value first and then its dirty flag, even when the
        /// flag was already true.
        /// </summary>
        private void Changed(string name, string dirtyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
                handler(this, new PropertyChangedEventArgs(dirtyName));
            }
        }
    }
}
