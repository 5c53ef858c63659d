using System;
using System.Windows;
using System.Windows.Controls;
using CalMAN_Workflow;

namespace CalUI
{
    /// <summary>
    /// Interaction logic for TitlePropControl.xaml
    /// </summary>
    public partial class TitlePropControl : UserControl, IPropertyControl
    {
        public TitlePropControl()
        {
            this.InitializeComponent();
        }

        public Type ViewModelType { get { return typeof(TitleProperty); } }
    }
}
