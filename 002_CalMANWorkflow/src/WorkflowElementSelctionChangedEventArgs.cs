/*
 * Two event argument types: one carries no data, the other carries a single flag that is fixed at
 * construction.
 */
using System;

using System.Dynamic;

namespace CalMAN_Workflow
{
    public class WorkflowElementSelctionChangedEventArgs : EventArgs { }
        public class WorkflowChildSelectRequestEventArgs : EventArgs
    {
        public bool IsOriginalRequest { get; private set; }
        public WorkflowChildSelectRequestEventArgs(bool isOriginalRequest)
        {
            this.IsOriginalRequest = isOriginalRequest;
        }
    }
}
