/*
 * Workflow component with a visibility logic property and a visible-children flag, raising
 * property changes.
 */
using System;
using System.ComponentModel;

namespace CalMAN_Workflow
{
    public interface IVisibilityWorkflowComponent: INotifyPropertyChanged
    {
        VisibilityBoolLogicProperty VisibilityProp { get; }

        Boolean HasVisibleChildren { get; }
    }

}
