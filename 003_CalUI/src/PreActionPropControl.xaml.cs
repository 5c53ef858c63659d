/*
 * Reuses ActionPropControl's layout and Define Action handler, and changes only ViewModelType so
 * that it reports PreActionProperty.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using CalMAN_Workflow;

namespace CalUI
{
    /// <summary>
    /// Interaction logic for ActionPropControl.xaml
    /// </summary>
    public class PreActionPropControl : ActionPropControl
    {
        #region IPropertyControl Members

        public override Type ViewModelType
        {
            get { return typeof(PreActionProperty); }
        } 
        #endregion

    }
}
