/*
 * Property editor with no behavior beyond construction; ViewModelType reports
 * LayoutButtonModeProperty as the view model type this control edits.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CalMAN_Workflow;

namespace CalUI
{
    /// <summary>
    /// Interaction logic for LayoutButtonModePropControl.xaml
    /// </summary>
    public partial class LayoutButtonModePropControl : UserControl, IPropertyControl
    {
        public LayoutButtonModePropControl()
        {
            this.InitializeComponent();
        }

        public Type ViewModelType { get { return typeof(LayoutButtonModeProperty); } }
    }
}
