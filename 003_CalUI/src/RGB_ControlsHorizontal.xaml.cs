using System.Windows;
using System.Windows.Controls;
using CalMAN_Workflow;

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

        private void Reset_1D(object sender, RoutedEventArgs e)
        {
            I_DDC_Provider provider = DataContext as I_DDC_Provider;
            if (provider != null)
            {
                provider.DDC_VM.Reset_1D_ToDefault();
            }
        }

        private void CommitValues(object sender, RoutedEventArgs e)
        {
            I_DDC_Provider provider = DataContext as I_DDC_Provider;
            if (provider != null)
            {
                provider.DDC_VM.CommitValues();
            }
        }
    }
}
