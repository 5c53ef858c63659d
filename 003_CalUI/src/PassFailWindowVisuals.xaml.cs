using System.Windows.Controls;

namespace CalUI
{
    /// <summary>
    /// Shows a pass/fail window: its label over PASS (green) while its statement is true, else FAIL (red).
    /// </summary>
    public partial class PassFailWindowVisuals : UserControl
    {
        public PassFailWindowVisuals()
        {
            InitializeComponent();
        }
    }
}
