using System.Windows.Controls;

namespace CalUI
{
    /// <summary>
    /// The display's grayscale (1D LUT) red, green, blue and luma controls, one column for each level.
    /// </summary>
    public partial class RGB_ControlsHorizontal : UserControl
    {
        public RGB_ControlsHorizontal()
        {
            InitializeComponent();
        }
    }
}
