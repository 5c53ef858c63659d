using System;
using System.Windows;
using System.Windows.Controls;
using CalMAN_Workflow;

namespace CalUI
{
    /// <summary>
    /// Interaction logic for TextAlignmentPropControl.xaml
    /// </summary>
    public partial class TextAlignmentPropControl : UserControl, IPropertyControl
    {
        public TextAlignmentPropControl()
        {
            this.InitializeComponent();
        }

        public Type ViewModelType { get { return typeof(TextAlignmentProperty); } }
    }
}
