using System.Windows;

namespace SyriTix.Windows
{
    /// <summary>
    /// Interaction logic for InstitutionConfigurationWindow.xaml
    /// </summary>
    public partial class InstitutionConfigurationWindow : Window
    {
        /// <summary>
        /// The caller sets the data context to the institution to edit.
        /// </summary>
        public InstitutionConfigurationWindow()
        {
            this.InitializeComponent();
        }
    }
}
