using System;
using System.Windows;
using System.Windows.Controls;
using CalMAN_Workflow;

namespace CalUI
{
    /// <summary>
    /// Interaction logic for ScalingPropControl.xaml
    /// </summary>
    public partial class ScalingPropControl : UserControl, IPropertyControl
    {
        public ScalingPropControl()
        {
            this.InitializeComponent();
        }

        public Type ViewModelType { get { return typeof(ScalingProperty); } }
    }
}
