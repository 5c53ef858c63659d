/*
 * Handler signature for requests to select a workflow child.
 */
using System;
using Cal.CalIO;

namespace CalMAN_Workflow
{
    public delegate void WorkflowChildSelectRequestEvent(Object sender, WorkflowChildSelectRequestEventArgs e);
}
