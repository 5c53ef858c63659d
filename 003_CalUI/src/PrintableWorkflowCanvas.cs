/*
 * Makes a workflow canvas for printing: it passes true to the base constructor and leaves out
 * action buttons and sliders. Every other window type defers to the base check.
 */
using CalMAN_Workflow;

namespace CalUI
{
    internal class PrintableWorkflowCanvas : WorkflowCanvas
    {
        public PrintableWorkflowCanvas()
            : base(true)
        {
        }

        protected override bool IsSupportedWindowType(ChildWindowTypes widowType)
        {
            switch (widowType)
            {
                case ChildWindowTypes.ACTIONBUTTON:
                case ChildWindowTypes.SLIDER:
                    return false;
                default:
                    return base.IsSupportedWindowType(widowType);
            }
        }
    }
}
