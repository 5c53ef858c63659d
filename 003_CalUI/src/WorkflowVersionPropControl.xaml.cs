using System;
using System.Windows;
using System.Windows.Controls;
using CalMAN_Workflow;

namespace CalUI
{
    /// <summary>
    /// Interaction logic for WorkflowVersionPropControl.xaml
    /// </summary>
    public partial class WorkflowVersionPropControl : UserControl, IPropertyControl
    {
        public WorkflowVersionPropControl()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Names WorkflowVersionProperty as the view model type this control is used for.
        /// </summary>
        public Type ViewModelType { get { return typeof(WorkflowVersionProperty); } }
    }
}
