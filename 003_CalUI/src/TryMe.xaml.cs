using System.Windows;
using System.Windows.Controls;

namespace CalUI
{
    /// <summary>
    /// Interaction logic for TryMe.xaml
    /// </summary>
    public partial class TryMe : UserControl
    {
        /// <summary>
        /// Loads the layout defined in TryMe.xaml.
        /// </summary>
        public TryMe()
        {
            InitializeComponent();
        }
    }
}
