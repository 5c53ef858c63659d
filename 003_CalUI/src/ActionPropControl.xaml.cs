/*
 * Property editor for an action property: its button asks the bound ActionLogicBaseProperty view
 * model to prompt for a new logic action. Subclasses reuse this handler and override
 * ViewModelType.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using CalMAN_Workflow;

namespace CalUI
{
    public partial class ActionPropControl : UserControl, IPropertyControl
    {
        #region Constructors
        public ActionPropControl()
            : base()
        {
            InitializeComponent();
        }
        #endregion 

        private void DefineAction_Click(object sender, RoutedEventArgs e)
        {
            // The click does nothing when DataContext is null or is not an
            // ActionLogicBaseProperty.
            ActionLogicBaseProperty vm = this.DataContext as ActionLogicBaseProperty;

            if (vm != null)
            {
                vm.PromptNewLogicAction();
            }
        }

        #region IPropertyControl Members

        public virtual Type ViewModelType
        {
            get { return typeof(ActionPropControl);  }
        }

        #endregion
    }
}
