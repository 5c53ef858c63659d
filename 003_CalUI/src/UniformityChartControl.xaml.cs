using System.Windows;
using System.Windows.Controls;
using Cal.CalIO;
using CalMAN_Workflow;

namespace CalUI
{
    /// <summary>
    /// Interaction logic for UniformityChartControl.xaml
    /// </summary>
    public partial class UniformityChartControl : UserControl
    {
        /// <summary>
        /// Builds the visual tree declared in UniformityChartControl.xaml.
        /// </summary>
        public UniformityChartControl()
        {
            InitializeComponent();
        }
    }
}
