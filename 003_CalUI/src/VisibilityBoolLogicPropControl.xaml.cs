/*
 * Reuses GenericBoolLogicPropControl's layout and statement-editor click, changing only the
 * reported view model type to VisibilityBoolLogicProperty.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CalMAN_Workflow;

namespace CalUI
{
    public class VisibilityBoolLogicPropControl : GenericBoolLogicPropControl
    {
        public override Type ViewModelType { get { return typeof(VisibilityBoolLogicProperty); } }
    }
}
