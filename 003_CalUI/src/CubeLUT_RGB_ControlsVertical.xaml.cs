/*
 * Code-behind for a vertical cube LUT control panel that reaches the display view model through
 * DisplayWrapper. DisplayWrapper throws when the DataContext is missing or is not an
 * I_DDC_Provider, where a silent skip would hide the problem. Reset, commit and Lock_LUT let that
 * exception leave the handler, while the file load catches and logs it. Lock_LUT and
 * UpdateCubeSection edit points of the current hardware's cube LUT in place, the latter through
 * UpdatePoint, which writes one colour channel of one point.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using CalMAN_Workflow;
using Cal.CalIO;
using CalAppPlatform;

namespace CalUI
{
    /// <summary>
    /// Interaction logic for CubeLUT_RGB_ControlsVertical.xaml
    /// </summary>
    public partial class CubeLUT_ControlsVertical : UserControl
    {
        public CubeLUT_ControlsVertical()
        {
            InitializeComponent();
        }

        private void Reset_3DLut_DDC(object sender, RoutedEventArgs e)
        {
            var displayContext = DisplayWrapper();
            displayContext.DDC_VM.Reset_3D_ToDefault();
        }

        private void CommitValues(object sender, RoutedEventArgs e)
        {
            var displayContext = DisplayWrapper();
            displayContext.DDC_VM.CommitValues();
        }

        /// <summary>
        /// Both failure cases throw ArgumentNullException named DataContext; the second carries a
        /// message that tells a wrong type apart from a null context.
        /// </summary>
        private I_DDC_Provider DisplayWrapper()
        {
            if (DataContext == null)
                throw new ArgumentNullException("DataContext");
            else if (DataContext is I_DDC_Provider)
                return (DataContext as I_DDC_Provider);
            else
                throw new ArgumentNullException("DataContext", "DataContext is does not have a DisplayControlWrapper element");
        }

        private void LoadLutFile(object sender, RoutedEventArgs e)
        {
            try
            {
                var displayContext = DisplayWrapper();
                var openFileDialog = new Microsoft.Win32.OpenFileDialog();
                openFileDialog.InitialDirectory = Bootstrapper.GetSpecialPath(CalMAN_Directories.CustomLUTs);

                // Builds a list of my filters by ext
                var filters = ConfigurationManager.InputCubeFormats
                    .Select(format => format.FileSearchFilter)
                    .Distinct();

                // Each FileSearchFilter must be a full description|pattern pair for OpenFileDialog
                // to accept the joined string; otherwise the setter throws and the catch logs it.
                openFileDialog.Filter = String.Join("|", filters);
                if (openFileDialog.ShowDialog() == true)
                {
                    displayContext.DDC_VM.CurrentDisplay.LoadLUT_FromFile(openFileDialog.FileName);
                }
            }
            catch (Exception ex)
            {
                AppLogger.WriteExceptionMessage(ex);
            }
        }

        private void Lock_LUT(object sender, RoutedEventArgs e)
        {
            var displayContext = DisplayWrapper();
            // Both casts assume the hardware's Cube_LUT is a CubeLUT_Control; otherwise an
            // InvalidCastException leaves the handler.
            var avIndex = ((CubeLUT_Control)displayContext.DDC_VM.CurrentHardware.DisplayResponse.Cube_LUT).AvailableIndexes;
            int position;
            foreach (var lutRow in ((CubeLUT_Control)displayContext.DDC_VM.CurrentHardware.DisplayResponse.Cube_LUT).LUT.Values)
            {
                // Only grey-axis points, whose red, green and blue indexes are equal, are
                // candidates for the green change.
                if (lutRow.RedIndex == lutRow.GreenIndex && lutRow.BlueIndex == lutRow.GreenIndex)
                {
                    // position is the point's rank in AvailableIndexes. With indexes {0, 16, 32,
                    // 48}, a grey point at 16 gives 1 and gets the change, while 32 gives 2 and
                    // does not. An index missing from the array gives -1, and -1 % 2 is -1 in C#,
                    // so that point is skipped.
                    position = Array.IndexOf(avIndex, lutRow.RedIndex);
                    if (position % 2 == 1)
                    {
                        lutRow.Green = 65;
                    }
                }
                // Every row, grey or not, is flagged as manually set.
                lutRow.IsManualSet = true;
            }
        }

        private void UpdateCubeSection(CubeLUT_Control lut, CubeLUT_Point upperPoint, GamutColor color, double newVal)
        {

            /* 
             * Finding the 8 values that are beneith the active 3DCube corner value.
            */
            var redUpper = upperPoint.RedIndex;
            // Takes the largest available index strictly below the upper corner on this axis. Max
            // throws InvalidOperationException when the upper index is the lowest one, since no
            // cell lies below it.
            var red = (from ushort index in lut.AvailableIndexes
                       where index < redUpper
                       select index).Max();
            var greenUpper = upperPoint.GreenIndex;
            var green = (from ushort index in lut.AvailableIndexes
                         where index < greenUpper
                         select index).Max();
            var blueUpper = upperPoint.BlueIndex;
            var blue = (from ushort index in lut.AvailableIndexes
                        where index < blueUpper
                        select index).Max();

            // The lower and upper values on each axis give the eight corners of one LUT cell. With
            // indexes {0, 16, 32} and an upper point at (32, 16, 32), the lower corner is (16, 0,
            // 16), and every mix of those values is encoded as a key.
            var currentPoint = Cal.CalIO.ColorspacePublic.EncodeRGB_Index(red, green, blue);
            var hold = Cal.CalIO.ColorspacePublic.EncodeRGB_Index((ushort)redUpper, green, blue);
            var hold1 = Cal.CalIO.ColorspacePublic.EncodeRGB_Index(red, (ushort)greenUpper, blue);
            var hold2 = Cal.CalIO.ColorspacePublic.EncodeRGB_Index(red, green, (ushort)blueUpper);
            var hold3 = Cal.CalIO.ColorspacePublic.EncodeRGB_Index(red, (ushort)greenUpper, (ushort)blueUpper);
            var hold4 = Cal.CalIO.ColorspacePublic.EncodeRGB_Index((ushort)redUpper, green, (ushort)blueUpper);
            var hold5 = Cal.CalIO.ColorspacePublic.EncodeRGB_Index((ushort)redUpper, (ushort)greenUpper, blue);
            var hold6 = Cal.CalIO.ColorspacePublic.EncodeRGB_Index((ushort)redUpper, (ushort)greenUpper, (ushort)blueUpper);
            // Each corner gets the same value on the chosen channel; the LUT lookup needs all
            // eight keys to exist.
            UpdatePoint(lut.LUT[currentPoint], color, newVal);
            UpdatePoint(lut.LUT[hold], color, newVal);
            UpdatePoint(lut.LUT[hold1], color, newVal);
            UpdatePoint(lut.LUT[hold2], color, newVal);
            UpdatePoint(lut.LUT[hold3], color, newVal);
            UpdatePoint(lut.LUT[hold4], color, newVal);
            UpdatePoint(lut.LUT[hold5], color, newVal);
            UpdatePoint(lut.LUT[hold6], color, newVal);
        }

        public void UpdatePoint(Cal.CalIO.CubeLUT_Point point, Cal.CalIO.GamutColor color, double newVal)
        {
            // A colour other than red, green or blue leaves the point unchanged.
            switch (color)
            {
                case GamutColor.Red:
                    point.Red = newVal;
                    break;
                case GamutColor.Green:
                    point.Green = newVal;
                    break;
                case GamutColor.Blue:
                    point.Blue = newVal;
                    break;
            }
        }

    }
}
