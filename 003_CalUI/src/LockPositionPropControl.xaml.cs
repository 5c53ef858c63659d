using System;
using System.Windows;
using System.Windows.Controls;
using CalMAN_Workflow;

namespace CalUI
{
    /// <summary>
    /// Interaction logic for LockPositionPropControl.xaml
    /// </summary>
    public partial class LockPositionPropControl : UserControl, IPropertyControl
    {
        public LockPositionPropControl()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Names the property view model type that this control is made to edit.
        /// </summary>
        public Type ViewModelType { get { return typeof(LockPositionProperty); } }
    }
}
