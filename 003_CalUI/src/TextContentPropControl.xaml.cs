/*
 * Property editor with no behavior beyond construction; ViewModelType reports TextContentProperty
 * as the view model type this control is paired with.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CalMAN_Workflow;

namespace CalUI
{
    /// <summary>
    /// Interaction logic for TextContentPropControl.xaml
    /// </summary>
    public partial class TextContentPropControl : UserControl, IPropertyControl
    {
        public TextContentPropControl()
        {
            this.InitializeComponent();
        }

        public Type ViewModelType { get { return typeof(TextContentProperty); } }
        
        
    }
}
