/*
 * Assembly-internal source of a calibration context and its editable legend colour.
 */
using System.Drawing;
using Cal.CalIO;

namespace CalMAN_Workflow

{
    internal interface IWorkflowContextSource
    {
        IContextInfo calContext { get; }

        Color LegendColor { get; set; }
    }
}
