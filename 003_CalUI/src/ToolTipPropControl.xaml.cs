/*
 * Property editor with no behavior beyond construction; ViewModelType reports ToolTipProperty as
 * the view model type this control is paired with.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CalMAN_Workflow;

namespace CalUI
{
    /// <summary>
    /// Interaction logic for ToolTipPropControl.xaml
    /// </summary>
    public partial class ToolTipPropControl : UserControl, IPropertyControl
    {
        public ToolTipPropControl()
        {
            this.InitializeComponent();
        }

        public Type ViewModelType { get { return typeof(ToolTipProperty); } }
    }
}
