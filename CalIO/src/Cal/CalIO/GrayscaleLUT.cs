using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Cal.CalIO
{
    /// <summary>
    /// A display's active 1D LUT: its points by bit level.
    /// </summary>
    public class GrayscaleLUT : INotifyPropertyChanged
    {
        public GrayscaleLUT(IEnumerable<GrayscaleLUTPoint> points, bool isLumaOnly, bool isGrayscaleAligned)
        {
            // Keyed by bit level; a repeated level makes ToDictionary throw ArgumentException.
            LUT = points.ToDictionary(point => point.BitLevel);
            IsLumaOnly = isLumaOnly;
            // Luma is active exactly when the LUT is luma-only at construction.
            IsLumaActive = isLumaOnly;
            IsGrayscaleAligned = isGrayscaleAligned;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public Dictionary<int, GrayscaleLUTPoint> LUT { get; private set; }

        public bool IsLumaOnly { get; private set; }

        public bool IsLumaActive { get; private set; }

        /// <summary>
        /// Whether the LUT points sit on the grey levels the grayscale run measures.
        /// </summary>
        public bool IsGrayscaleAligned { get; private set; }

        /// <summary>
        /// A new array on each read; a level outside 0 to 255 throws ArgumentOutOfRangeException.
        /// </summary>
        public BitArray ActiveLUTPoints
        {
            get
            {
                BitArray points = new BitArray(256);
                foreach (int level in LUT.Keys)
                {
                    points[level] = true;
                }
                return points;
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
