using System.Windows.Controls;

namespace CalUI
{
    /// <summary>
    /// The display's colour management (CMS) hue, saturation and luminance controls, one row for each colour.
    /// </summary>
    public partial class CMS_ControlsVertical : UserControl
    {
        public CMS_ControlsVertical()
        {
            InitializeComponent();
        }
    }
}
