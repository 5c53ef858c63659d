using System.Windows;
using System.Windows.Controls;

namespace CalUI
{
    /// <summary>
    /// Interaction logic for LabelWindowVisuals.xaml
    /// </summary>
    public partial class LabelWindowVisuals : UserControl
    {
        /// <summary>
        /// Builds the visual tree declared in LabelWindowVisuals.xaml; the control adds no
        /// behaviour of its own.
        /// </summary>
        public LabelWindowVisuals()
        {
            InitializeComponent();
        }
    }
}
