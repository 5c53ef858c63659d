/*
 * Code-behind for a horizontal cube LUT control panel. Its button handlers pass each action to the
 * display view model, reached by casting the DataContext to I_DDC_Provider. Each handler does
 * nothing when the DataContext is not that provider. Only the file load is wrapped, so a failure
 * there is logged instead of leaving the click handler.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using Cal.CalIO;
using CalMAN_Workflow;
using CalAppPlatform;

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

        private void Reset_3DLut_DDC(object sender, RoutedEventArgs e)
        {
            I_DDC_Provider provider = DataContext as I_DDC_Provider;
            if (provider != null)
            {
                provider.DDC_VM.Reset_3D_ToDefault();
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

        /// <summary>
        /// Loads a cube table file into the display's 3D LUT; a failure is logged.
        /// </summary>
        private void LoadLutFile(object sender, RoutedEventArgs e)
        {
            try
            {
                I_DDC_Provider provider = DataContext as I_DDC_Provider;
                if (provider != null)
                {
                    var openFileDialog = new Microsoft.Win32.OpenFileDialog();
                    openFileDialog.InitialDirectory = Bootstrapper.GetSpecialPath(CalMAN_Directories.CustomLUTs);
                    // OpenFileDialog expects its filter as description and pattern parts joined by
                    // '|', so each FileSearchFilter has to be a complete pair. Distinct drops
                    // formats that share an identical filter, and a malformed filter makes the
                    // setter throw into the catch below.
                    openFileDialog.Filter = String.Join("|", ConfigurationManager.InputCubeFormats.Select(format => format.FileSearchFilter).Distinct());
                    // ShowDialog returns a nullable bool, so only an explicit OK loads a file;
                    // cancel or close leaves the LUT as it was.
                    if (openFileDialog.ShowDialog() == true)
                    {
                        provider.DDC_VM.CurrentDisplay.LoadLUT_FromFile(openFileDialog.FileName);
                    }
                }
            }
            catch (Exception ex)
            {
                AppLogger.WriteExceptionMessage(ex);
            }
        }
    }
}
