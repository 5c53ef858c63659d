/*
 * Code-behind for a user control that only loads its XAML-defined layout.
 */
using System.Windows;
using System.Windows.Controls;
using CalMAN_Workflow;

namespace CalUI {
    /// <summary>
    /// Interaction logic for ImageWindowVisuals.xaml
    /// </summary>
    public partial class ImageWindowVisuals : UserControl {
        public ImageWindowVisuals() {
            InitializeComponent();
        }
    }
}
