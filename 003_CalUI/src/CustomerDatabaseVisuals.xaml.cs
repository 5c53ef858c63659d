using System.Windows.Controls;

namespace CalUI
{
    /// <summary>
    /// Shows a CustomerDatabaseWindow: the sessions of the application's database.
    /// </summary>
    public partial class CustomerDatabaseVisuals : UserControl
    {
        public CustomerDatabaseVisuals()
        {
            InitializeComponent();
        }
    }
}
