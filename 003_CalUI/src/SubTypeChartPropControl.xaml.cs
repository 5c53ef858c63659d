using System;
using System.Windows;
using System.Windows.Controls;
using CalMAN_Workflow;

namespace CalUI
{
    /// <summary>
    /// Interaction logic for SubTypeChartPropControl.xaml
    /// </summary>
    public partial class SubTypeChartPropControl : UserControl, IPropertyControl
    {
        public SubTypeChartPropControl()
        {
            this.InitializeComponent();
        }

        public Type ViewModelType { get { return typeof(SubTypeChartProperty); } }
    }
}
