using System.Windows;
using System.Windows.Controls;

using Cal.CalIO;
using CalMAN_Workflow;

namespace CalUI
{
    /// <summary>
    /// Interaction logic for CubeLUT_RGB_ControlsHorizontal.xaml
    /// </summary>
    public partial class CubeLUT_ControlsHorizontal : UserControl
    {
        public CubeLUT_ControlsHorizontal()
        {
            InitializeComponent();
        }
    }
}
