using System.Windows;
using System.Windows.Controls;
using CalMAN_Workflow;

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

        private void Reset_CMS(object sender, RoutedEventArgs e)
        {
            I_DDC_Provider provider = DataContext as I_DDC_Provider;
            if (provider != null)
            {
                provider.DDC_VM.Reset_CMS_ToDefault();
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
