using System;
using System.Windows;
using System.Windows.Controls;
using CalMAN_Workflow;

namespace CalUI
{
    /// <summary>
    /// Interaction logic for PageSizePropControl.xaml
    /// </summary>
    public partial class PageSizePropControl : UserControl, IPropertyControl
    {
        public PageSizePropControl()
        {
            this.InitializeComponent();
        }

        public Type ViewModelType { get { return typeof(PageSizeProperty); } }
    }
}
