using System;
using System.Windows;
using System.Windows.Controls;
using CalMAN_Workflow;

namespace CalUI
{
    /// <summary>
    /// Interaction logic for RunTypePropControl.xaml
    /// </summary>
    public partial class RunTypePropControl : UserControl, IPropertyControl
    {
        public RunTypePropControl()
        {
            this.InitializeComponent();
        }

        public Type ViewModelType { get { return typeof(RunTypeProperty); } }
    }
}
