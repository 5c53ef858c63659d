/*
 * Property editor with no behavior beyond construction; ViewModelType reports TabStopProperty as
 * the view model type this control is paired with.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CalMAN_Workflow;

namespace CalUI
{
    /// <summary>
    /// Interaction logic for TabStopPropControl.xaml
    /// </summary>
    public partial class TabStopPropControl : UserControl, IPropertyControl
    {
        public TabStopPropControl()
        {
            this.InitializeComponent();
        }

        public Type ViewModelType { get { return typeof(TabStopProperty); } }



    }
}
