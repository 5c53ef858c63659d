using System.Windows.Controls;

namespace CalUI
{
    /// <summary>
    /// The display's grayscale (1D LUT) red, green, blue and luma controls, one row for each level.
    /// </summary>
    public partial class RGB_ControlsVertical : UserControl
    {
        public RGB_ControlsVertical()
        {
            InitializeComponent();
        }
    }
}
