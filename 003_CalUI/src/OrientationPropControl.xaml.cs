using System;
using System.Windows;
using System.Windows.Controls;
using CalMAN_Workflow;

namespace CalUI
{
    /// <summary>
    /// Interaction logic for OrientationPropControl.xaml
    /// </summary>
    public partial class OrientationPropControl : UserControl, IPropertyControl
    {
        public OrientationPropControl()
        {
            this.InitializeComponent();
        }

        public Type ViewModelType { get { return typeof(OrientationProperty); } }
    }
}
