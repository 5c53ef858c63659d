/*
 * Handler signature for workflow element selection changes.
 */
using System;

namespace CalMAN_Workflow
{
    public delegate void WorkflowElementSelctionChangedEvent(Object sender, WorkflowElementSelctionChangedEventArgs e);
}
