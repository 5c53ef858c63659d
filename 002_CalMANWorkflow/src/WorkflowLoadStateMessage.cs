/*
 * Pairs a workflow load state with a message string; as a struct it is copied by value.
 */
using System;

namespace CalMAN_Workflow
{
    public struct WorkflowLoadStateMessage
    {
        public WorkflowLoadState State;

        public String WorkflowMessage;
    }
}
