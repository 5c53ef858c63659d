using System.Windows.Controls;

namespace CalUI
{
    /// <summary>
    /// The display's colour management (CMS) hue, saturation and luminance controls, one column for each colour.
    /// </summary>
    public partial class CMS_ControlsHorizontal : UserControl
    {
        public CMS_ControlsHorizontal()
        {
            InitializeComponent();
        }
    }
}
